namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Stand-by pose of a role, passed as int to CharCtr.SetStandbyState. The code names no member.
    /// </summary>
    public enum StandByType
    {
    }
}
