namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Target an event applies to (EModelEvents.ToWard). The code names no member.
    /// </summary>
    public enum forwadType
    {
    }
}
