namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Jump count a skill cast requires (ERoleSkillCastInit.JumpType); 0 means no check. The code
    /// names no member.
    /// </summary>
    public enum CheckJumpState
    {
    }
}
