/*
 * Holds one achievement definition row. Its ID is matched against progress records when
 * achievements are synced to the platform, and rows that share a StatID are combined into one
 * platform statistic.
 */
using System;
using Lemon;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 成就
    /// </summary>
    public class EAchievement : EBase
    {
        public EAchievement()
        {
        }

        /// <summary>
        /// 成就编号
        /// </summary>
        public int ID { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public string Description { get; set; }

        public AchievementType Type { get; set; }

        /// <summary>
        /// 数值
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// 统计数据编号
        /// </summary>
        public string StatID { get; set; }

        public int AwardPropsID { get; set; }
    }
}
