namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Kind of skill cast (ERoleSkillCastInit.CastType). The code names no member.
    /// </summary>
    public enum SkillCastType
    {
    }
}
