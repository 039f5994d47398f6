namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Surface a character stands on (CharCtr.CurrentGroundType). The code names no member.
    /// </summary>
    public enum GroundType
    {
    }
}
