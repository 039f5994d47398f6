namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Kind of status PlayerCtr.AddStatusToChar adds. The code names no member.
    /// </summary>
    public enum CharStatusType
    {
    }
}
