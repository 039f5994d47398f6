namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// What an item is unique by (EProps.UniqueType). Zero, the default, is not unique.
    /// </summary>
    public enum UniquenessType
    {
        Armor = 1,
        AttackType = 2
    }
}
