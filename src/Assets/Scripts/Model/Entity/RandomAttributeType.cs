/*
 * Names the attributes an item can roll, as implicitly numbered members in the order
 * ERandomAttribute.GetAttributeValue uses.
 */
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Attribute an item can roll (ERandomAttribute.AttributeName), in the order of
    /// ERandomAttribute.GetAttributeValue.
    /// </summary>
    public enum RandomAttributeType
    {
        /// <summary>
        /// Values follow declaration order, so this one is 0 and each later member is one higher.
        /// </summary>
        LifeLimitScale,
        AttackScale,
        DefendScale,
        CriticalStrikeOdds,
        SwordDamageAdd,
        BlowDamageAdd,
        EnergyDamageAdd,
        SwordDamageDerate,
        BlowDamageDerate,
        EnergyDamageDerate,
        ChaosDamageAdd,
        ChaosDamageDerate,
        MoveSpeed,
        Penetrate,
        Critical,
        Tolerance,
        LifeRevertSpeed,
        EnergyRevertSpeed,
        Sunder,
        Attack,
        Defend,
        LifeLimit,
        /// <summary>
        /// This is 22, the last of the 23 members.
        /// </summary>
        ArmorType
    }
}
