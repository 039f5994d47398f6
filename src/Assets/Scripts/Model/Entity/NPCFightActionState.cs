namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Step of an NPC fight action.
    /// </summary>
    public enum NPCFightActionState
    {
        Chase,
        InThink,
        KeepAway,
        Skill,
        BackToSky
    }
}
