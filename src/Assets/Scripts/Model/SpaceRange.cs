namespace Assets.Scripts.Model
{
    /// <summary>
    /// Where a character acts or a skill is cast (ERole.ActivityRange, ESkills.CastingRange,
    /// ERoleSkillCastInit.CastRange).
    /// </summary>
    public enum SpaceRange
    {
        Ground,
        Air,
        Land
    }
}
