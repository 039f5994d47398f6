namespace Assets.Scripts.Model
{
    /// <summary>
    /// NPC animation state, passed to the Animator as the integer parameter "NPCState".
    /// </summary>
    public enum NPCAnimatorState
    {
        Unknown,
        NPCStandBy,
        NPCWalk,
        NPCRun,
        NPCTalk,
        NPCWorkBegin,
        NPCWorkEnd,
        NPCSitDownBegin,
        NPCSitDownEnd,
        NPCLayDownBegin,
        NPCLayDownEnd
    }
}
