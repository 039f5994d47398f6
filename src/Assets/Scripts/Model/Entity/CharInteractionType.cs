namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Kind of character interaction with a cooling time (parsed from event parameters).
    /// The code names no member.
    /// </summary>
    public enum CharInteractionType
    {
    }
}
