namespace Assets.Scripts.Model.Entity
{
    public class EPropsFightAttribute : EFightRoleAttribute
    {
        public EPropsFightAttribute() { }

        /// <summary>
        /// Copies every combat stat into a new plain EFightRoleAttribute, so the result is a
        /// separate record from this item.
        /// </summary>
        public EFightRoleAttribute ConvertToEntity()
        {
            EFightRoleAttribute temp = new EFightRoleAttribute();
            temp.Attack = Attack;
            temp.CanJump2 = CanJump2;
            // Each explicit float cast narrows the value to the target's float field; any stat
            // added to the base class must also be copied here or it stays at its default.
            temp.CriticalStrikeOdds = (float)CriticalStrikeOdds;
            temp.Critical = (float)Critical;
            temp.Defend = Defend;
            temp.BlowDamageAdd = (float)BlowDamageAdd;
            temp.BlowDamageDerate = (float)BlowDamageDerate;
            temp.EnergyDamageAdd = (float)EnergyDamageAdd;
            temp.SwordDamageAdd = (float)SwordDamageAdd;
            temp.SwordDamageDerate = (float)SwordDamageDerate;
            temp.EnergyLimit = EnergyLimit;
            temp.EnergyRevertSpeed = (float)EnergyRevertSpeed;
            temp.Jump1Height = Jump1Height;
            temp.Jump2Height = Jump2Height;
            temp.LifeLimit = LifeLimit;
            temp.LifeRevertSpeed = (float)LifeRevertSpeed;
            temp.MoveSpeed = MoveSpeed;
            temp.Penetrate = Penetrate;
            temp.Sunder = Sunder;
            temp.Tolerance = Tolerance;
            // ArmorType is copied as is, with no conversion.
            temp.ArmorType = this.ArmorType;
            temp.LifeLimitScale = (float)LifeLimitScale;
            temp.AttackScale = (float)AttackScale;
            temp.DefendScale = (float)DefendScale;
            temp.LifeRevertSpeedScale = (float)LifeRevertSpeedScale;
            temp.PenetrateScale = (float)PenetrateScale;
            temp.EnergyRevertSpeedScale = (float)EnergyRevertSpeedScale;

            temp.EnergyDamageDerate = (float)EnergyDamageDerate;
            temp.ChaosDamageAdd = (float)ChaosDamageAdd;
            temp.ChaosDamageDerate = (float)ChaosDamageDerate;


            return temp;
        }
    }
}
