using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using Lemon;
using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 任务. A gate-scoped table: each gate's rows sit in that gate's own Task.csv. The steps,
    /// the receive conditions and the reward events are looked up by this ID.
    /// </summary>
    public class ETask : EBase
    {
        #region 扩展属性

        /// <summary>
        /// 任务步骤, the TaskExcute rows whose TaskID is this ID.
        /// </summary>
        [NotDataField]
        public List<ETaskExcute> ExcuteList
        {
            get
            {
                // Same caching rule as the other lists: reloaded each read in the editor, cached
                // in a build.
                if (_ExcuteList == null || Application.isEditor)
                {
                    _ExcuteList = LObjectIndex.ListTaskExcuteByTaskID(this.ID);
                }
                return _ExcuteList;
            }
        }
        private List<ETaskExcute> _ExcuteList;

        /// <summary>
        /// 接受任务的条件; a task with none can always be received.
        /// </summary>
        [NotDataField]
        public List<EGateGameCondition> ConditionList
        {
            get
            {
                if (_ConditionList == null || Application.isEditor)
                {
                    _ConditionList = LObjectIndex.ListGateGameConditionByTypeAndOwnerID(GateModelType.Task, this.ID);
                }
                return _ConditionList;
            }
        }
        private List<EGateGameCondition> _ConditionList;

        /// <summary>
        /// 任务奖励事件, run once when the rewards are handed over.
        /// </summary>
        [NotDataField]
        public List<EGateGameEvent> EventList
        {
            get
            {
                if (_EventList == null || Application.isEditor)
                {
                    _EventList = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.Task, this.ID);
                }
                return _EventList;
            }
        }
        private List<EGateGameEvent> _EventList;

        #endregion

        #region 数据字段

        public int ID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// 主线任务; otherwise a side task.
        /// </summary>
        public bool IsMain { get; set; }

        /// <summary>
        /// Received by the receive sweep as soon as the conditions agree.
        /// </summary>
        public bool AutoReceive { get; set; }

        /// <summary>
        /// Rewards are handed over as soon as the task is completed.
        /// </summary>
        public bool AutoHandover { get; set; }

        /// <summary>
        /// Counted in failure sweeps, not seconds; zero or less never times out.
        /// </summary>
        public int FailureTimeLength { get; set; }

        /// <summary>
        /// '|'-separated NPC names; the task fails when one of them is no longer alive.
        /// </summary>
        public string FailureLiveNpc { get; set; }

        public bool PlayerDeadFailure { get; set; }

        #endregion
    }
}
