namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Damage material of an attack (EAttackTypeBonus.AttackType, event parameter text).
    /// </summary>
    public enum AttackType
    {
        Blade,
        Energy,
        Special,
        Chaos
    }
}
