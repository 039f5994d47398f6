using System;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 行为列表
    /// </summary>
    public class ECharActionList : EBase
    {
        public ECharActionList()
        {
            // New rows are auto-matched unless the data sets IsAuto to false.
            IsAuto = true;
        }
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 行为模型配置ID
        /// </summary>
        public int ConfigID { get; set; }

        /// <summary>
        /// 行为类型
        /// </summary>
        public NPCActionType Type { get; set; }

        /// <summary>
        /// 执行行为等级；
        /// </summary>
        public int ExcuteLevel { get; set; }

        /// <summary>
        /// 执行行为序；
        /// </summary>
        public int ExcuteWeight { get; set; }

        /// <summary>
        /// 是否自动匹配；
        /// 为真根据算法自动选择行为；
        /// 当不为真时，只当参数完全一致时才被选择；
        /// </summary>
        public bool IsAuto { get; set; }

        /// <summary>
        /// 参数1
        /// </summary>
        public string Paramet1 { get; set; }

        /// <summary>
        /// 参数2
        /// </summary>
        public string Paramet2 { get; set; }

        /// <summary>
        /// 参数3
        /// </summary>
        public string Paramet3 { get; set; }

        /// <summary>
        /// 参数4
        /// </summary>
        public string Paramet4 { get; set; }

        /// <summary>
        /// 参数5
        /// </summary>
        public string Paramet5 { get; set; }

        /// <summary>
        /// 参数6
        /// </summary>
        public string Paramet6 { get; set; }

        /// <summary>
        /// 参数7
        /// </summary>
        public string Paramet7 { get; set; }

        /// <summary>
        /// 参数8
        /// </summary>
        public string Paramet8 { get; set; }
    }
}
