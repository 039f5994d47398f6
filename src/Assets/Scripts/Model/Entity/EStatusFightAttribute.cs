/*
 * Holds the battle attribute modifiers that a status carries for an owner and turns them into an
 * EFightRoleAttribute. ConvertToEntity multiplies each numeric modifier by a caller-given count
 * and returns a new EFightRoleAttribute. Operator + merges two instances into a new one, summing
 * most values but keeping the larger of the movement and jump values. Neither method changes its
 * inputs, so instances can be combined with + and then scaled and converted. The identity fields
 * ID, Type, OwnerID and PreStatus take part in neither method.
 */
using Assets.Scripts.Model.Logic;
using System;
using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 状态下战场属性
    /// </summary>
    public class EStatusFightAttribute:EBase
    {
        /// <summary>
        /// 唯一ID
        /// </summary>
        public int ID
        {
            get;
            set;
        }


        /// <summary>
        /// 状态类型
        /// </summary>
        public ModelType Type
        {
            // ConvertToEntity and operator + both ignore this, so a result built by + has the enum
            // default here.
            get;
            set;
        }

        /// <summary>
        /// 拥有者ID
        /// </summary>
        public int OwnerID
        {
            // Not passed on by ConvertToEntity or operator +, so a sum built by + has OwnerID 0.
            get;
            set;
        }

        /// <summary>
        /// 前一个状态
        /// </summary>
        public StatusFuncType PreStatus
        {
            // Likewise left at its default in a sum built by operator +, and not passed to the
            // converted entity.
            get;
            set;
        }

        /// <summary>
        /// 生命值上限
        /// </summary>
        public int LifeLimit
        {
            get;
            set;
        }

        /// <summary>
        /// 生命值上限百分比
        /// </summary>
        public float LifeLimitScale
        {
            // Scale fields are added, not multiplied, by operator +; for example 0.1 and 0.2 give
            // 0.3.
            get;
            set;
        }

        /// <summary>
        /// 生命每帧恢复速度
        /// </summary>
        public float LifeRevertSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// 生命恢复速度百分比
        /// </summary>
        public float LifeRevertSpeedScale
        {
            get;
            set;
        }

        /// <summary>
        /// 能量值上限
        /// </summary>
        public int EnergyLimit
        {
            get;
            set;
        }

        /// <summary>
        /// 能量每帧恢复速度
        /// </summary>
        public float EnergyRevertSpeed
        {
            get;
            set;
        }

        /// <summary>
        /// 能量恢复速度优化倍数
        /// </summary>
        public float EnergyRevertSpeedScale
        {
            get;
            set;
        }

        /// <summary>
        /// 攻击力
        /// </summary>
        public int Attack
        {
            get;
            set;
        }

        /// <summary>
        /// 攻击百分比优化值
        /// </summary>
        public float AttackScale
        {
            get;
            set;
        }

        /// <summary>
        /// 防御力
        /// </summary>
        public int Defend
        {
            get;
            set;
        }


        /// <summary>
        /// 防御百分比优化值
        /// </summary>
        public float DefendScale
        {
            get;
            set;
        }


        /// <summary>
        /// 坚毅
        /// </summary>
        public int Tolerance
        {
            get;
            set;
        }

        /// <summary>
        /// 破绽防御值
        /// </summary>
        public int Sunder
        {
            get;
            set;
        }


        /// <summary>
        /// 暴击率
        /// </summary>
        public float Critical
        {
            get;
            set;
        }


        /// <summary>
        /// 暴击伤害浮动值
        /// </summary>
        public float CriticalStrikeOdds
        {
            get;
            set;
        }

        /// <summary>
        /// 穿刺能力
        /// </summary>
        public int Penetrate
        {
            get;
            set;
        }


        /// <summary>
        /// 穿刺效能百分比优化值
        /// </summary>
        public float PenetrateScale
        {
            get;
            set;
        }

        /// <summary>
        /// 移动速度
        /// </summary>
        public float MoveSpeed
        {
            // Operator + keeps the larger of two speeds instead of adding them; for example 3 and
            // 5 give 5, not 8.
            get;
            set;
        }

        /// <summary>
        /// 普通跳跃高度
        /// </summary>
        public int Jump1Height
        {
            get;
            set;
        }


        /// <summary>
        /// 是否能进行二段跳
        /// </summary>
        public bool CanJump2
        {
            // Combined with OR by operator + and copied without scaling by ConvertToEntity, so an
            // addCount of 0 still leaves it true.
            get;
            set;
        }

        /// <summary>
        /// 二段跳高度
        /// </summary>
        public int Jump2Height
        {
            get;
            set;
        }

        /// <summary>
        /// 刀锋伤害附加效果
        /// </summary>
        public float SwordDamageAdd
        {
            get;
            set;
        }

        /// <summary>
        /// 钝击伤害附加效果
        /// </summary>
        public float BlowDamageAdd
        {
            get;
            set;
        }


        /// <summary>
        /// 能量伤害附加
        /// </summary>
        public float EnergyDamageAdd
        {
            get;
            set;
        }


        /// <summary>
        /// 刀锋伤害削弱效果
        /// </summary>
        public float SwordDamageDerate
        {
            get;
            set;
        }


        /// <summary>
        /// 钝击伤害削弱效果
        /// </summary>
        public float BlowDamageDerate
        {
            get;
            set;
        }


        /// <summary>
        /// 能量伤害削弱效果
        /// </summary>
        public float EnergyDamageDerate
        {
            get;
            set;
        }


        /// <summary>
        /// 混沌伤害增加效果
        /// </summary>
        public float ChaosDamageAdd
        {
            get;
            set;
        }

        /// <summary>
        /// 混沌伤害削弱效果
        /// </summary>
        public float ChaosDamageDerate
        {
            get;
            set;
        }

        /// <summary>
        /// 状态护甲类型
        /// </summary>
        public ArmorType ArmorType
        {
            // Copied unscaled by ConvertToEntity but not set by operator +, so a sum carries the
            // enum's default armor type.
            get;
            set;
        }

        /// <summary>
        /// 将props转化成对应的Entity
        /// </summary>
        /// <returns></returns>
        public EFightRoleAttribute ConvertToEntity(int addCount)
        {
            // Every numeric field is multiplied by addCount; for example Attack 15 with addCount 3
            // gives 45, and Critical 0.05 gives 0.15. An addCount of 0 zeroes every number, and a
            // negative count flips the signs.
            EFightRoleAttribute tmp=new EFightRoleAttribute();
            // Int products wrap around on overflow in C#'s default unchecked context rather than
            // throwing.
            tmp.Attack=Attack *addCount;
            // A bool cannot be multiplied, so CanJump2 is copied as is; ArmorType below is handled
            // the same way.
            tmp.CanJump2 = CanJump2;
            tmp.CriticalStrikeOdds = CriticalStrikeOdds * addCount;
            tmp.Critical = Critical * addCount;
            tmp.Defend = Defend * addCount;
            tmp.BlowDamageAdd = BlowDamageAdd * addCount;
            tmp.BlowDamageDerate = BlowDamageDerate * addCount;
            tmp.EnergyDamageAdd = EnergyDamageAdd*addCount;
            tmp.SwordDamageAdd = SwordDamageAdd*addCount;
            tmp.SwordDamageDerate = SwordDamageDerate*addCount;
            tmp.EnergyLimit = EnergyLimit*addCount;
            tmp.EnergyRevertSpeed = EnergyRevertSpeed * addCount;
            tmp.Jump1Height = Jump1Height*addCount;
            tmp.Jump2Height = Jump2Height*addCount;
            tmp.LifeLimit = LifeLimit*addCount;
            tmp.LifeRevertSpeed = LifeRevertSpeed*addCount;
            tmp.MoveSpeed = MoveSpeed*addCount;
            tmp.Penetrate = Penetrate*addCount;
            tmp.Sunder = Sunder*addCount;
            tmp.Tolerance = Tolerance*addCount;
            tmp.ChaosDamageAdd = ChaosDamageAdd*addCount;
            tmp.ChaosDamageDerate = ChaosDamageDerate*addCount;
            tmp.ArmorType = ArmorType;
            tmp.LifeLimitScale =LifeLimitScale * addCount;
            tmp.AttackScale = AttackScale * addCount;
            tmp.DefendScale = DefendScale * addCount;
            tmp.LifeRevertSpeedScale = LifeRevertSpeedScale * addCount;
            tmp.PenetrateScale = PenetrateScale * addCount;
            tmp.EnergyRevertSpeedScale = EnergyRevertSpeedScale * addCount;
            // Each assignment writes a distinct field, so the order of these lines has no effect
            // on the result.
            tmp.EnergyDamageDerate = EnergyDamageDerate*addCount;
            return tmp;
        }

        /// <summary>
        /// Builds a new instance from two operands and leaves both unchanged; a null operand throws
        /// a NullReferenceException on the first field read.
        /// </summary>
        public static EStatusFightAttribute operator +(EStatusFightAttribute o1, EStatusFightAttribute o2)
        {
            EStatusFightAttribute tmp = new EStatusFightAttribute();
            // Additive stats simply sum; for example LifeLimit 100 plus 50 gives 150.
            tmp.LifeLimit = o1.LifeLimit + o2.LifeLimit;
            tmp.LifeLimitScale = o1.LifeLimitScale + o2.LifeLimitScale;
            tmp.LifeRevertSpeed = o1.LifeRevertSpeed + o2.LifeRevertSpeed;
            tmp.LifeRevertSpeedScale = o1.LifeRevertSpeedScale + o2.LifeRevertSpeedScale;
            tmp.EnergyLimit = o1.EnergyLimit + o2.EnergyLimit;
            tmp.EnergyRevertSpeed = o1.EnergyRevertSpeed + o2.EnergyRevertSpeed;
            tmp.EnergyRevertSpeedScale = o1.EnergyRevertSpeedScale + o2.EnergyRevertSpeedScale;
            tmp.Attack = o1.Attack + o2.Attack;
            tmp.AttackScale = o1.AttackScale + o2.AttackScale;
            tmp.Defend = o1.Defend + o2.Defend;
            tmp.DefendScale = o1.DefendScale + o2.DefendScale;
            tmp.Tolerance = o1.Tolerance + o2.Tolerance;
            tmp.Sunder = o1.Sunder + o2.Sunder;
            tmp.CriticalStrikeOdds = o1.CriticalStrikeOdds + o2.CriticalStrikeOdds;
            tmp.Critical = o1.Critical + o2.Critical;
            tmp.Penetrate = o1.Penetrate + o2.Penetrate;
            tmp.PenetrateScale = o1.PenetrateScale + o2.PenetrateScale;
            // Movement and jump heights take the larger value, so combining two statuses never
            // raises them past the stronger one.
            tmp.MoveSpeed = Mathf.Max(o1.MoveSpeed, o2.MoveSpeed);
            tmp.Jump1Height = Mathf.Max(o1.Jump1Height, o2.Jump1Height);
            // If either operand enables the double jump, the sum enables it.
            tmp.CanJump2 = o1.CanJump2 || o2.CanJump2;
            tmp.Jump2Height = Mathf.Max(o1.Jump2Height, o2.Jump2Height);
            tmp.SwordDamageAdd = o1.SwordDamageAdd + o2.SwordDamageAdd;
            tmp.BlowDamageAdd = o1.BlowDamageAdd + o2.BlowDamageAdd;
            tmp.EnergyDamageAdd = o1.EnergyDamageAdd + o2.EnergyDamageAdd;
            tmp.SwordDamageDerate = o1.SwordDamageDerate + o2.SwordDamageDerate;
            tmp.BlowDamageDerate = o1.BlowDamageDerate + o2.BlowDamageDerate;
            tmp.EnergyDamageDerate = o1.EnergyDamageDerate + o2.EnergyDamageDerate;
            tmp.ChaosDamageAdd = o1.ChaosDamageAdd + o2.ChaosDamageAdd;
            tmp.ChaosDamageDerate = o1.ChaosDamageDerate + o2.ChaosDamageDerate;
            // ID, Type, OwnerID, PreStatus and ArmorType are never assigned here and stay at their
            // defaults in tmp.
            return tmp;

        }
    }
}
