/*
 * Computes the damage of one hit from an attacker to a defender. Damage may recalculate the
 * attacker's attributes for the skill, applies an energy-transform bonus and extra skill damage,
 * then chains the helpers: raw attack, defense reduction, a critical roll, attack-type correction
 * and a random spread, each result feeding the next as a multiplier. When a skill ID was given,
 * the attributes are recalculated with skill 0 before returning. The attacker's scene object is
 * found by its role Name, so that object must exist and be active.
 */
using System;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using UnityEngine;
using System.Linq;
using Assets.Scripts.Model.Logic;

/*============================================
* Created Date: 2015/01/04 15:20:29
* Description: 战斗模块
* Version: 1.0
* ============================================*/

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// 战斗模块
    /// </summary>
    public class LFight
    {
        /// <summary>
        /// Worked example: attack 100, defense reduction 0.3 gives 70; a critical bonus of 0.5
        /// gives 105; type correction 0.1 gives 115.5; a random roll of 0.05 gives 121.275,
        /// returned as 121. isCritical is true whenever GetCritical returns a positive bonus.
        /// </summary>
        public static int Damage(IMRole attackerIMRole, IMRole defenderIMRole, int hp, float hpScale, AttackType attackType, out bool isCritical, int skillID = 0)
        {
            // GameObject.Find only finds active objects whose name equals attackerIMRole.Name.
            CharInstanceModel charInstanceModel = GameObject.Find(attackerIMRole.Name).GetComponent<CharInstanceModel>();
            if (skillID > 0)
            {
                attackerIMRole.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(attackerIMRole, charInstanceModel, skillID);
            }
            
            // A transform bonus scales both hp and hpScale by m_HpChangePer, e.g. hp 50 at 1.2
            // becomes 60, truncated to int.
            var charTransAttr = charInstanceModel.GetEnergyTransformAddInfo(skillID);
            if (charTransAttr != null)
            {
                attackerIMRole.FightAttribute = charInstanceModel.SetRoleTransformAttribute(attackerIMRole.FightAttribute, charTransAttr);
                hp = (int)(hp * charTransAttr.m_HpChangePer);
                hpScale *= charTransAttr.m_HpChangePer;
            }
            // hp and hpScale are passed by ref, so extra skill damage can change both before the
            // attack is computed.
            Status.GetSkillExtraDamage(charInstanceModel.gameObject, skillID, ref hp, ref hpScale);

            var attackValue = GetRoleAttack(attackerIMRole, defenderIMRole, hp, hpScale, attackType, skillID);
            var defendValue = GetRoleDefense(attackerIMRole, defenderIMRole, hp, hpScale, attackType);

            // defendValue is reused to hold the damage left after defense: attack times (1 -
            // reduction).
            defendValue = attackValue * (1 - defendValue);

            var criticalValue = GetCritical(attackerIMRole, defenderIMRole);
            if (criticalValue > 0)
            {
                isCritical = true;
            }
            else
            {
                isCritical = false;
            }
            criticalValue = defendValue * (1 + criticalValue);

            var attackTypeValue = GetAttackTypeCorrection(attackerIMRole, defenderIMRole, attackType);
            attackTypeValue = criticalValue * (1 + attackTypeValue);
            // The floor of 1 is applied before the random spread, so a value of 1 with a negative
            // roll truncates to 0.
            attackTypeValue = Mathf.Max(attackTypeValue, 1f);

            var randomValue = GetDamageFloat();
            randomValue = attackTypeValue * (1 + randomValue);

            if (skillID > 0)
            {
                attackerIMRole.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(attackerIMRole, charInstanceModel, 0);
            }
            return (int)randomValue;
        }

        /// <summary>
        /// Raw attack is Attack times hpScale plus hp plus buff attack; a "_Goust" object with
        /// ReplisomeObj first scales Attack by GetAttackPer and truncates it. E.g. 200 times 1.5
        /// plus 20 plus 10 is 330; a 1.2 armor bonus gives 396, which is then multiplied by
        /// Damage_AttackCorrection.
        /// </summary>
        private static float GetRoleAttack(IMRole attackerIMRole, IMRole defenderIMRole, int hp, float hpScale, AttackType attackType, int skillID)
        {
            var tempAttackerObj = GameObject.Find(attackerIMRole.Name);
            var charInstanceModel = tempAttackerObj.GetComponent<CharInstanceModel>();

            float charAttack = attackerIMRole.FightAttribute.Attack;
            if (tempAttackerObj.name.Contains("_Goust") && tempAttackerObj.GetComponent<ReplisomeObj>() != null)
            {
                charAttack = (int)(charAttack * tempAttackerObj.GetComponent<ReplisomeObj>().GetAttackPer());
            }

            var attackValue = charAttack * hpScale + hp + Status.GetBufferAdd(attackerIMRole, charInstanceModel, skillID).Attack;

            float attackCorrectionValue = 1;

            var attackCorrection = LBase.ListAllObject<EAttackTypeBonus>().FirstOrDefault(
                c => c.ArmorType == defenderIMRole.FightAttribute.ArmorType && c.AttackType == attackType);
            if (attackCorrection != null)
            {
                attackCorrectionValue = attackCorrection.Value;
            }

            var roleAttack = attackValue * attackCorrectionValue * LConfig.Damage_AttackCorrection;
            return roleAttack;
        }

        /// <summary>
        /// Reduction is D/(D+K) minus penetration, not below 0, then clamped to the min and max
        /// derate scales; e.g. Defend 100 with K 400 gives 0.2, and 0.05 penetration leaves 0.15.
        /// The max is applied last, so it wins if the min exceeds it.
        /// </summary>
        private static float GetRoleDefense(IMRole attackerIMRole, IMRole defenderIMRole, int hp, float hpScale, AttackType attackType)
        {
            var attackerObj = LPlayerStatus.GetBaseInfo(attackerIMRole.RoleID);

            float defendValue = Mathf.Max(defenderIMRole.FightAttribute.Defend, 0);

            var defendCorrectionValue = Mathf.Max((defendValue / (defendValue + LConfig.Damage_LevelDefendCoefficient))
                     - attackerIMRole.FightAttribute.PenetrateScale, 0);

            var defendMinPerDamage = Mathf.Max(defendCorrectionValue, LConfig.Damage_MinDerateScale);
            var defendMaxPerDamage = Mathf.Min(defendMinPerDamage, LConfig.Damage_MaxDerateScale);

            //防御穿透,最小伤害,最大伤害

            return defendMaxPerDamage;
        }

        /// <summary>
        /// Chance is CriticalStrikeOdds plus the level difference times Damage_CriticalPunishment,
        /// clamped to the min and max scales. The integer roll runs from 0 to 99 and hits when roll
        /// &lt;= chance*100, so a chance of 0 still hits on a roll of 0. A hit returns the
        /// attacker's Critical bonus.
        /// </summary>
        private static float GetCritical(IMRole attackerIMRole, IMRole defenderIMRole)
        {
            var attackerObj = LPlayerStatus.GetBaseInfo(attackerIMRole.RoleID);

            var attackerLevelObj = attackerObj.LevelModelList.FirstOrDefault(c => c.Level == attackerIMRole.Level);

            //暴击概率,最小暴击率,最大暴击率

            var criticalValue = attackerIMRole.FightAttribute.CriticalStrikeOdds + (attackerIMRole.Level - defenderIMRole.Level) * LConfig.Damage_CriticalPunishment;
            var criticalMinScale = Mathf.Max(criticalValue, LConfig.Damage_MinCriticalScale);
            var criticalMaxScale = Mathf.Min(criticalMinScale, LConfig.Damage_MaxCriticalScale);

            var roll = UnityEngine.Random.Range(0, 100);

            if (roll <= criticalMaxScale * 100)
            {
                return attackerIMRole.FightAttribute.Critical;
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// The result is the attacker's add minus the defender's derate for the attack type;
        /// Special uses the Blow fields and any other type gives 0.
        /// </summary>
        private static float GetAttackTypeCorrection(IMRole attackerIMRole, IMRole defenderIMRole, AttackType attackType)
        {
            float attackerAtkTypeValue = 0f;
            float defenderAtkTypeValue = 0f;
            switch (attackType)
            {
                //刀剑
                case AttackType.Blade:
                    attackerAtkTypeValue = attackerIMRole.FightAttribute.SwordDamageAdd;
                    defenderAtkTypeValue = defenderIMRole.FightAttribute.SwordDamageDerate;
                    break;
                //能量
                case AttackType.Energy:
                    attackerAtkTypeValue = attackerIMRole.FightAttribute.EnergyDamageAdd;
                    defenderAtkTypeValue = defenderIMRole.FightAttribute.EnergyDamageDerate;
                    break;
                //特殊
                case AttackType.Special:
                    attackerAtkTypeValue = attackerIMRole.FightAttribute.BlowDamageAdd;
                    defenderAtkTypeValue = defenderIMRole.FightAttribute.BlowDamageDerate;
                    break;
                //混沌
                case AttackType.Chaos:
                    attackerAtkTypeValue = attackerIMRole.FightAttribute.ChaosDamageAdd;
                    defenderAtkTypeValue = defenderIMRole.FightAttribute.ChaosDamageDerate;
                    break;
                default:
                    break;
            }
            var attackTypeValue = attackerAtkTypeValue - defenderAtkTypeValue;
            return attackTypeValue;
        }

        /// <summary>
        /// Unity's float Random.Range includes both ends, so the multiplier applied in Damage lies
        /// between 1 - Damage_RandomRange and 1 + Damage_RandomRange.
        /// </summary>
        private static float GetDamageFloat()
        {
            var damageFloat = UnityEngine.Random.Range(-LConfig.Damage_RandomRange, LConfig.Damage_RandomRange);
            return damageFloat;
        }
    }
}
