namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Skill command IDs of the left and right dodge, matched with IMRoleSkillCast.CommandID.
    /// </summary>
    public enum CheckType
    {
        Left = 10,
        Right = 11
    }
}
