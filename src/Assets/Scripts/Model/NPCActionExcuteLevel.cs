namespace Assets.Scripts.Model
{
    /// <summary>
    /// Priority of an NPC action; LNPCAI compares levels, higher wins. ECharActionList.ExcuteLevel
    /// holds these numbers.
    /// </summary>
    public enum NPCActionExcuteLevel
    {
        None = 0,
        Basis = 1,
        Normal = 2,
        Enforce1 = 3,
        Enforce2 = 4,
        Enforce3 = 5
    }
}
