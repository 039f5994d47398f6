namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 锁: what a lock screen needs, filled from the OpenLock event's parameters.
    /// </summary>
    [System.Serializable]
    public class ELock : EBase
    {
        public int ID { get; set; }

        public LockType Type { get; set; }

        /// <summary>
        /// Time allowed before the attempt fails.
        /// </summary>
        public float FailTime { get; set; }

        /// <summary>
        /// Prop used up to open the lock; 0 needs none.
        /// </summary>
        public int PropID { get; set; }

        /// <summary>
        /// The dial's field width, or several widths joined by '|'.
        /// </summary>
        public string field { get; set; }

        /// <summary>
        /// Owner ID of the drama events run when the lock opens.
        /// </summary>
        public int EventID { get; set; }

        /// <summary>
        /// Name of the door or box the lock belongs to.
        /// </summary>
        public string DoorName { get; set; }
    }
}
