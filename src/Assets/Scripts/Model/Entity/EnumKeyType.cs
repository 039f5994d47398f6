namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Keys PlayerController records into its command sample. The values are skill command IDs:
    /// A 1 and B 2 (1,2 makes the J+K command), Up 5 and Down 6 (Addskill's combos 101-110), and the
    /// skill keys share the IDs of MartialCommandEnum (3, 4, 9, 12).
    /// </summary>
    public enum EnumKeyType
    {
        EKT_A = 1,
        EKT_B = 2,
        EKT_Skill1 = 3,
        EKT_Skill2 = 4,
        EKT_Up = 5,
        EKT_Down = 6,
        EKT_Left = 7,
        EKT_Right = 8,
        EKT_Skill3 = 9,
        EKT_Skill4 = 12
    }
}
