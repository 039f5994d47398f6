namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Service an NPC offers (AIContorller.SelfType). Zero, the default, is an ordinary NPC.
    /// </summary>
    public enum NpcType
    {
        Store = 1,
        Make = 2,
        Collector = 3
    }
}
