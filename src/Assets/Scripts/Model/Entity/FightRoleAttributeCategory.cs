namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Attribute compared in the equipment preview, passed as int; the same numbers as
    /// PropDescCtr.CompareEuiptmentAttribute's cases 1 to 7.
    /// </summary>
    public enum FightRoleAttributeCategory
    {
        Attack = 1,
        Defend = 2,
        Sunder = 3,
        LifeLimit = 4,
        LifeRevertSpeed = 5,
        EnergyRevertSpeed = 6,
        CriticalStrikeOdds = 7
    }
}
