namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Gate weather setting (EGate.Type). The code names no member.
    /// </summary>
    public enum IsNotSetDateWeaher
    {
    }
}
