 using System;
 using System.Linq;
 using System.ComponentModel;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// skill
    /// </summary>
    public class ESkills : EBase
    {
        /// <summary>
        /// Data record for one skill row, loaded and saved through LBase by its integer ID.
        /// </summary>
        public ESkills()
        {
        }

        public int ID { get;set;}

        public string Name { get;set;}

        public string Icon{ get; set; }

        public string SkillKinds { get;set;}

        public string SkillInstruct { get;set;}

        /// <summary>
        /// Energy cost and cooldown are kept as raw strings here; EnergyValue and SkillCoolingTime
        /// hold the numeric forms.
        /// </summary>
        public string SkillEnergyNum { get;set;}

        public string SkillCoolTime { get;set;}

        public string SkillDestoryNum { get;set;}

        public string Description { get;set;}

        public string VideoPath { get;set;}

        public string ClipName { get;set;}

        public string CharName { get;set;}

        public string ComboBefore { get;set;}

        public string ComboBeforeConditions { get;set;}

        public string EventID { get;set;}

        public int EnergyValue { get;set;}

		/// <summary>
		/// 技能冷却时间
		/// </summary>
		public double SkillCoolingTime { get;set;}

        /// <summary>
        /// 施法距离
        /// </summary>
        public AttackDistanceType AttackDistance { get; set; }

        /// <summary>
        /// 技能施放范围
        /// </summary>
        public SpaceRange CastingRange { get; set; }

        /// <summary>
        /// 该技能所在的连击技能
        /// </summary>
        public bool IsCombo { get;set;}

        /// <summary>
        /// 释放后打断其他技能
        /// </summary>
        public bool IsBreakOther { get;set;}

        /// <summary>
        /// 不能被打断的技能
        /// </summary>
        public string CanNotBreakSkills { get; set; }

        /// <summary>
        /// 是否可衔接非普攻的四大技能
        /// </summary>
        public bool IsConnectCommonEnd { get; set; }

        /// <summary>
        /// 武器类型
        /// </summary>
        public WeaponType WeaponType { get; set; }

        /// <summary>
        /// 是否检测了结束位置区域,以判断是否可以释放技能
        /// </summary>
        public bool IsPreCheckArea { get; set; }

        /// <summary>
        /// 是否要检测被击飞物
        /// </summary>
        public bool IsPreCheckKnockDownObj { get; set; }

        /// <summary>
        /// 是否检测友方
        /// </summary>
        public bool IsPreCheckFriendlyObj { get; set; }

        /// <summary>
        /// 预检查区域x值
        /// </summary>
        public float PreCheckAreaX { get; set; }

        /// <summary>
        /// 预检查区域y值
        /// </summary>
        public float PreCheckAreaY { get; set; }

        /// <summary>
        /// 是否忽略判断施放方向
        /// </summary>
        public bool IsIgnoreMirror { get; set; }

        /// <summary>
        /// 技能施放是否检测被沉默
        /// </summary>
        public bool IsCheckSilence { get; set; }

        /// <summary>
        /// 是否可以打断乌卡眯的霸体
        /// </summary>
        public bool IsCanBreakUkmei { get; set; }

        /// <summary>
        /// 是否是防御
        /// </summary>
        public bool IsBodySkill { get; set; }

        /// <summary>
        /// 防御时描述
        /// </summary>
        public string BodySkillKeyDesc { get; set; }

        /// <summary>
        /// 是否能用格挡
        /// </summary>
        public bool IsBackSkill { get; set; }

        /// <summary>
        /// 是否能QE替换
        /// </summary>
        public bool IsQEReplisome { get; set; }

        /// <summary>
        /// 角色可打断的技能（包含衔接）
        /// </summary>
        public string CanBreakSkills { get; set; }

        /// <summary>
        /// 是否进行连击替换等操作
        /// </summary>
        public bool IsReplaceSkill { get; set; }

        /// <summary>
        /// Returns the number after the last underscore in ClipName, e.g. "Attack_03" gives 3.
        /// Yields 0 when there is no numeric suffix, and throws if ClipName is null.
        /// </summary>
        public int GetSkillCode()
        {
            int skillCode = 0;
            // TryParse leaves skillCode at 0 on failure, so a clip without a number and one ending
            // in "_0" return the same code.
            int.TryParse(ClipName.Split('_').LastOrDefault(), out skillCode);

            return skillCode;
        }
	}
}
