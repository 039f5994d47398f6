namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Kind of lock (ELock.Type, parsed from event parameters). The code names no member.
    /// </summary>
    public enum LockType
    {
    }
}
