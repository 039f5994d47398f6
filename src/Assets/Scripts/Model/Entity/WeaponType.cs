namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Weapon a skill uses (ESkills.WeaponType).
    /// </summary>
    public enum WeaponType
    {
        Blade,
        Gun
    }
}
