using Assets.Scripts.Model.Logic;
using Lemon;
using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 战斗行为阶段配置；
    /// </summary>
    public class ECharFightActionStep : EBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 战斗行为模型ID
        /// </summary>
        public int ModelID { get; set; }

        /// <summary>
        /// 最小血量
        /// </summary>
        public float MinHP { get; set; }

        /// <summary>
        /// 最大血量
        /// </summary>
        public float MaxHP { get; set; }

        /// <summary>
        /// 战斗动作
        /// </summary>
        public string BeforeFightMotion { get; set; }

        /// <summary>
        /// 技能列表
        /// </summary>
        public string SkillList { get; set; }

        /// <summary>
        /// 转换动画时间
        /// </summary>
        public float TransitionTime { get; set; }

        /// <summary>
        /// 是否使用距离选择技能；
        /// </summary>
        public bool IsSelectedSkillByDistance { get; set; }
    }
}
