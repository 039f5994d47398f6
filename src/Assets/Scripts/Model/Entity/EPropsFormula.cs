namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 道具配方: a smithy recipe. Its ingredients are the PropsFormulaItem rows with this ID as
    /// FormulaID.
    /// </summary>
    public class EPropsFormula : EBase
    {
        public int ID { get; set; }

        /// <summary>
        /// The smithy that offers the recipe.
        /// </summary>
        public int ShopID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// 合成出的道具 ID.
        /// </summary>
        public int CompoundPropID { get; set; }

        /// <summary>
        /// Gold paid for one compound.
        /// </summary>
        public int NeedGlod { get; set; }
    }
}
