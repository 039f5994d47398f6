namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Armor of a character or item. Zero means none set: LPlayerStatus falls back to other armor
    /// when ArmorType.GetHashCode() is 0.
    /// </summary>
    public enum ArmorType
    {
        Body = 1,
        Armor = 2,
        Shield = 3
    }
}
