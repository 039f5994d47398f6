/*
 * Holds one row of ID, Key and Value as settable properties.
 */
namespace Assets.Scripts.Model.Entity
{
    public class EConfig : EBase
    {
        #region Model
        public int ID { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        #endregion Model

    }
}
