using System;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// Progress for one achievement by ID. Nothing here ties Value to IsFinished; completion is
    /// only what the flag says.
    /// </summary>
    [Serializable]
    public class IMAchievement
    {
        public IMAchievement() { }
        /// <summary>
        /// 数据ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 整型数据  名称
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// 是不是最终达成。
        /// </summary>
        public bool IsFinished { get; set; }

        /// <summary>
        /// 是不是新解锁的
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// 字符串类型数据   描述
        /// </summary>
        public string StringValue { get; set; }
    }
}
