namespace Assets.Scripts.Model
{
    /// <summary>
    /// Run state of an NPC action.
    /// </summary>
    public enum NPCActionState
    {
        Run,
        Break,
        End
    }
}
