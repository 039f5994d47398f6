using Assets.Scripts.Model.Logic;
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 战斗行为模型配置
    /// </summary>
    public class ECharFightActionModel : EBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 模型名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 警戒距离；
        /// </summary>
        public float WarnDistance { get; set; }

        /// <summary>
        /// 追逐距离；超出此距离停止追逐目标；
        /// </summary>
        public float ChaseDistanceLimit { get; set; }
    }
}
