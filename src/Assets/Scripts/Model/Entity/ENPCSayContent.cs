namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// NPC 台词: one line of a say group; NpcSay draws a line of the group with chances in
    /// proportion to Weight.
    /// </summary>
    public class ENPCSayContent : EBase
    {
        public int ID { get; set; }

        public int GroupID { get; set; }

        public string Context { get; set; }

        public string Sound { get; set; }

        public int Weight { get; set; }
    }
}
