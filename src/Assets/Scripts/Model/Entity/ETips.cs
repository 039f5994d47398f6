/*
 * Tip record: plain data columns plus Conditions and Events, which are fetched through
 * LObjectIndex by owner type GateModelType.Tips and this ID. Each list is kept after the first
 * non-null result, except in the Unity Editor, where every read queries again.
 */
using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using Lemon;
using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 提示
    /// </summary>
    public class ETips : EBase
    {
        #region 扩展属性

        /// <summary>
        /// 游戏产生事件的条件对象
        /// </summary>
        [NotDataField]
        public List<EGateGameCondition> Conditions
        {
            get
            {
                // Outside the Editor, later changes to ID do not reach the cached list, so ID must
                // be set before the first read; a null result is not kept and is looked up again
                // next time.
                if (_Conditions == null || Application.isEditor)
                {
                    _Conditions = LObjectIndex.ListGateGameConditionByTypeAndOwnerID(GateModelType.Tips, this.ID);
                }
                return _Conditions;
            }

        }
        /// <summary>
        /// Backing cache for Conditions; null means not yet loaded or the last lookup returned
        /// null.
        /// </summary>
        private List<EGateGameCondition> _Conditions;

        /// <summary>
        /// 游戏事件对象
        /// </summary>
        [NotDataField]
        public List<EGateGameEvent> Events
        {
            get
            {
                if (_Events == null || Application.isEditor)
                {
                    // Owner type Tips keeps these apart from the events of a drama record with the
                    // same ID.
                    _Events = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.Tips, this.ID);
                }
                return _Events;
            }
        }
        /// <summary>
        /// Backing cache for Events, filled on the first read.
        /// </summary>
        private List<EGateGameEvent> _Events;


        #endregion
        
        #region 数据字段
        /// <summary>
        /// ID
        /// </summary>
        public int ID  { get; set; }

        /// <summary>
        /// 提示名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 声音名称
        /// </summary>
        public string Sound { get; set; }

        /// <summary>
        /// 提示内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 所属脚本
        /// </summary>
        public TipsShowType ShowType { get; set; }

        /// <summary>
        /// 按键功能代码
        /// </summary>
        public int Keypress { get; set; }

        /// <summary>
        /// 精灵名称
        /// </summary>
        public string SpriteName { get; set; }

        /// <summary>
        /// 保持时间
        /// </summary>
        public float LastTime { get; set; }

        /// <summary>
        /// 是否能重复播放
        /// </summary>
        public bool IsRepeat { get; set; }

        /// <summary>
        /// 范围能重复
        /// </summary>
        public bool ScopeIsRepeat { get; set; }

        /// <summary>
        /// 间隔时间
        /// </summary>
        public float IntervalTime { get; set; }

        #endregion
    }
}
