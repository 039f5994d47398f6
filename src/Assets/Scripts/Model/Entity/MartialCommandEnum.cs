namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Skill command IDs PlayerController sends, matched with IMRoleSkillCast.CommandID: the
    /// skill keys 3, 4, 9, 12 (the slots of SkillDisplayCtr and SkillCoolTimeCtr), the roll 20 (allowed under
    /// Silence with 1 and 2) and the J+K command 27 (Addskill's Down then 27).
    /// </summary>
    public enum MartialCommandEnum
    {
        CE_Skill1 = 3,
        CE_Skill2 = 4,
        CE_Skill3 = 9,
        CE_Skill4 = 12,
        CE_UpDown = 20,
        CE_Attack12 = 27
    }
}
