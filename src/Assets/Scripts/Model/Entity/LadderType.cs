namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Ladder a character is on (CharCtr.CurrentLadderType). The code names no member.
    /// </summary>
    public enum LadderType
    {
    }
}
