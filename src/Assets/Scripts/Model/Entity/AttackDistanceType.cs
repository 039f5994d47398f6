namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Attack distance class of a skill (ESkills.AttackDistance).
    /// </summary>
    public enum AttackDistanceType
    {
        Normal,
        Far,
        Near,
        Special
    }
}
