namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Part an equipment item fits (EProps.EquippedPart); the same numbers as EquipmentSlot, zero
    /// for items that are not equipment.
    /// </summary>
    public enum EquipmentType
    {
        Weapon = 1,
        Body = 2,
        Boots = 3,
        Fashion = 4,
        EmphasisType1 = 5
    }
}
