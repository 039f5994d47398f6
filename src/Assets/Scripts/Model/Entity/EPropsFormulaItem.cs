namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 配方材料: NeedNum of the prop PropsID, used up by one compound of the recipe FormulaID.
    /// </summary>
    public class EPropsFormulaItem : EBase
    {
        public int ID { get; set; }

        public int FormulaID { get; set; }

        public int PropsID { get; set; }

        public int NeedNum { get; set; }
    }
}
