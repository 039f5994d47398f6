namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Slot an item is equipped in (IMRoleEquipment.Slot). None is the default: no slot.
    /// </summary>
    public enum EquipmentSlot
    {
        None = 0,
        Weapon = 1,
        Body = 2,
        Boots = 3,
        Fashion = 4,
        EmphasisType1 = 5,
        EmphasisType2 = 6,
        EmphasisType3 = 7
    }
}
