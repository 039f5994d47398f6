using System;
using System.Collections.Generic;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// A task the player has received, saved with the role: its state and the progress of each
    /// of its steps.
    /// </summary>
    [Serializable]
    public class IMRoleTask
    {
        public IMRoleTask()
        {
            // Created empty so a new task can get one progress entry per step straight away.
            ExcuteList = new List<IMRoleTaskExcute>();
        }

        /// <summary>
        /// 流水号, a new GUID per received task.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 任务模板 ID (ETask).
        /// </summary>
        public int TaskTemplateID { get; set; }

        public IMRoleTaskState State { get; set; }

        /// <summary>
        /// 各步骤进度.
        /// </summary>
        public List<IMRoleTaskExcute> ExcuteList { get; set; }

        /// <summary>
        /// Failure sweeps passed while the task was in progress.
        /// </summary>
        public int LastTime { get; set; }

        public DateTime ReceiveTime { get; set; }

        public DateTime ComplateTime { get; set; }
    }
}
