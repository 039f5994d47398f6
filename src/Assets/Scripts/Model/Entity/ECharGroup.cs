namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 角色组: a group of characters run on a frame timeline, like a story.
    /// </summary>
    public class ECharGroup : EBase
    {
        public int ID { get; set; }

        /// <summary>
        /// Length of the group's timeline in standard frames.
        /// </summary>
        public int MaxLiftFrame { get; set; }
    }
}
