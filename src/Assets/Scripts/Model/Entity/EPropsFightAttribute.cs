/*
 * A derived fight-attribute type that adds no state of its own. Its one method builds a separate,
 * plain EFightRoleAttribute holding the same stat values, so callers can work with the base type
 * apart from this object.
 */
namespace Assets.Scripts.Model.Entity
{
    public class EPropsFightAttribute : EFightRoleAttribute
    {
        public EPropsFightAttribute() { }

        /// <summary>
        /// Assigns each listed property one at a time onto a fresh instance. The result is a
        /// distinct object, so reassigning its properties later leaves this one unchanged.
        /// </summary>
        public EFightRoleAttribute ConvertToEntity()
        {
            // Created as the base type rather than as this derived type, so the returned object's
            // runtime type is exactly EFightRoleAttribute.
            EFightRoleAttribute temp = new EFightRoleAttribute();
            temp.Attack = Attack;
            temp.CanJump2 = CanJump2;
            // Any stat added to the base class must also be copied here or it stays at its default.
            temp.CriticalStrikeOdds = CriticalStrikeOdds;
            temp.Critical = Critical;
            temp.Defend = Defend;
            temp.BlowDamageAdd = BlowDamageAdd;
            temp.BlowDamageDerate = BlowDamageDerate;
            temp.EnergyDamageAdd = EnergyDamageAdd;
            temp.SwordDamageAdd = SwordDamageAdd;
            temp.SwordDamageDerate = SwordDamageDerate;
            temp.EnergyLimit = EnergyLimit;
            temp.EnergyRevertSpeed = EnergyRevertSpeed;
            temp.Jump1Height = Jump1Height;
            temp.Jump2Height = Jump2Height;
            temp.LifeLimit = LifeLimit;
            temp.LifeRevertSpeed = LifeRevertSpeed;
            temp.MoveSpeed = MoveSpeed;
            temp.Penetrate = Penetrate;
            temp.Sunder = Sunder;
            temp.Tolerance = Tolerance;
            temp.ArmorType = this.ArmorType;
            temp.LifeLimitScale = LifeLimitScale;
            temp.AttackScale = AttackScale;
            temp.DefendScale = DefendScale;
            temp.LifeRevertSpeedScale = LifeRevertSpeedScale;
            temp.PenetrateScale = PenetrateScale;
            temp.EnergyRevertSpeedScale = EnergyRevertSpeedScale;

            temp.EnergyDamageDerate = EnergyDamageDerate;
            temp.ChaosDamageAdd = ChaosDamageAdd;
            temp.ChaosDamageDerate = ChaosDamageDerate;


            return temp;
        }
    }
}
