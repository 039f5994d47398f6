namespace Assets.Scripts.Model
{
    /// <summary>
    /// How a character moves. Anything above zero counts as moving (CharStatesParams.SetMoving).
    /// </summary>
    public enum MoveType
    {
        None = 0,
        Walk = 1,
        Run = 2
    }
}
