namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Game events kept in their own table, run by events that pick them by OwnerID (for example
    /// the success and failure branches of a gold check).
    /// </summary>
    public class EOtherGameEvent : EGameEvent
    {
        public EOtherGameEvent()
            : base()
        {
        }
    }
}
