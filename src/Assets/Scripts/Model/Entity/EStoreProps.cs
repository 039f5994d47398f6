namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 商店道具: one prop a store sells, with its price and the number on offer.
    /// </summary>
    public class EStoreProps : EBase
    {
        public int ID { get; set; }

        /// <summary>
        /// 所属商店 ID.
        /// </summary>
        public int StoreID { get; set; }

        public int PropID { get; set; }

        public int Number { get; set; }

        /// <summary>
        /// Unit price before the store's buy modifier.
        /// </summary>
        public double Price { get; set; }

        public string Description { get; set; }
    }
}
