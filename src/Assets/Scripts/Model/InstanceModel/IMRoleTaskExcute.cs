/*
 * Serializable per-player task record: it ties one task step template id to its outer serial
 * number and holds that step's target, as a text value and a count, together with a begin and end
 * time window.
 */
using System;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// The properties are plain auto-properties, so nothing checks that EndTime follows BeginTime
    /// or that TargetNum is positive.
    /// </summary>
    [Serializable]
    public class IMRoleTaskExcute
    {

        /// <summary>
        /// 最外层的流水号
        /// </summary>
        public string PlayerTaskID
        {
            get;
            set;
        }

        /// <summary>
        /// 关联任务步骤模板id
        /// </summary>
        public int TaskTemplateStepID
        {
            get;
            set;
        }
        /// <summary>
        /// 目标的数值
        /// </summary>
        public string TargetValue
        {
            get;
            set;
        }
        /// <summary>
        /// 目标的数量
        /// </summary>
        public int TargetNum
        {
            get;
            set;
        }
        /// <summary>
        /// 目标的开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get;
            set;
        }
        /// <summary>
        /// 目标的结束时间
        /// </summary>
        public DateTime EndTime
        {
            get;
            set;
        }
    }
}
