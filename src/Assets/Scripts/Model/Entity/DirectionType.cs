namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Which side of the receiver a status judges (ECharStatusModel.isJudgeFoward).
    /// </summary>
    public enum DirectionType
    {
        None,
        Forward,
        Backward
    }
}
