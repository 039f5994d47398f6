namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 图鉴: one entry of the catalogue; it shows as discovered once its ID is in the saved
    /// IllustratedList.
    /// </summary>
    public class EIllustrated : EBase
    {
        public int ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Sprite shown for a discovered entry.
        /// </summary>
        public string Face { get; set; }

        public IllustratedType Type { get; set; }
    }
}
