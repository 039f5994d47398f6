namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Direction a game object attacks in (parsed by name from event parameters).
    /// </summary>
    public enum AttackForwad
    {
        None,
        CHARFORWARD,
        Left,
        Right
    }
}
