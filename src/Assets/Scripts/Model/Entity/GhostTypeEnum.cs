namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Kind of clone attack, compared as int with ReplisomeObj.ReplisomeType.
    /// </summary>
    public enum GhostTypeEnum
    {
        HpType = 1,
        MpType = 2
    }
}
