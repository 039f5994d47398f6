using System;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// 关卡宝箱__示例模型。
    /// </summary>
    [Serializable]
    public class IMStageTreasureBox : IMObjectBase
    {
        /// <summary>
        /// Serializable record. The Min/Max doubles come in pairs, one pair for each of indicators
        /// 1 to 3. The values are stored as given, with no check that a minimum stays at or below
        /// its maximum.
        /// </summary>
        public IMStageTreasureBox()
        {
        }
        /// <summary>
        /// 饱和度（计数参考）
        /// </summary>
        public int IndicatorNum { get; set; }

        /// <summary>
        /// 输出零件数量1输出最小值。
        /// </summary>
        public float m_Indicator1_MinField { get; set; }

        /// <summary>
        /// 输出零件数量1输出最大值。
        /// </summary>
        public float m_Indicator1_MaxField { get; set; }

        /// <summary>
        /// 输出零件数量2输出最小值。
        /// </summary>
        public float m_Indicator2_MinField { get; set; }

        /// <summary>
        /// 输出零件数量2输出最大值。
        /// </summary>
        public float m_Indicator2_MaxField { get; set; }

        /// <summary>
        /// 输出零件数量3输出最小值。
        /// </summary>
        public float m_Indicator3_MinField { get; set; }

        /// <summary>
        /// 输出零件数量3输出最大值。
        /// </summary>
        public float m_Indicator3_MaxField { get; set; }
    }
}
