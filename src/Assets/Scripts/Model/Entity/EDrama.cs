/*
 * Drama record: the data fields are plain columns, while DramaItems, Conditions and Events are
 * looked up through LObjectIndex by this ID, the last two with owner type GateModelType.Drama.
 * Each lookup is kept in a private field after the first non-null result, except in the Unity
 * Editor, where every read queries again.
 */
using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using Lemon;
using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 剧情；
    /// </summary>
    public class EDrama : EBase
    {
        #region 扩展属性
        /// <summary>
        /// 剧情内容子项对象
        /// </summary>
        [NotDataField]
        public List<EDramaItem> DramaItems
        {
            get
            {
                // Outside the Editor, the ID in effect at the first read decides the cached list,
                // and changing ID later does not refresh it; a null result is not kept and is
                // looked up again on the next read.
                if (_DramaItems == null || Application.isEditor)
                {
                    _DramaItems = LObjectIndex.ListDramaItemByDramaID(this.ID);
                }
                return _DramaItems;
            }
        }
        /// <summary>
        /// Backing cache for DramaItems; null means not yet loaded or the last lookup returned
        /// null.
        /// </summary>
        private List<EDramaItem> _DramaItems;

        /// <summary>
        /// 游戏产生事件的条件对象
        /// </summary>
        [NotDataField]
        public List<EGateGameCondition> Conditions
        {
            get
            {
                if (_Conditions == null || Application.isEditor)
                {
                    // The owner type keeps these apart from the conditions of a tips record with
                    // the same ID, which ETips loads with GateModelType.Tips.
                    _Conditions = LObjectIndex.ListGateGameConditionByTypeAndOwnerID(GateModelType.Drama, this.ID);
                }
                return _Conditions;
            }

        }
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
                    // Same caching rule as Conditions, using the event lookup for owner type
                    // Drama.
                    _Events = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.Drama, this.ID);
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
        public int ID { get; set; }

        /// <summary>
        /// 提示ID
        /// 关联Tips对象
        /// </summary>
        public int TipsID { get; set; }

        /// <summary>
        /// 剧情名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 剧情内角色名称
        /// </summary>
        public string TalkMan { get; set; }

        /// <summary>
        /// 此剧情对象的名称，一段剧情一个名称
        /// </summary>
        public string TalkName { get; set; }

        /// <summary>
        /// 对话对象
        /// </summary>
        public string TalkTarget { get; set; }

        /// <summary>
        /// 对话角色昵称
        /// </summary>
        public string TalkNickName { get; set; }

        /// <summary>
        /// 对话内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 对话声音
        /// </summary>
        public string Sound { get; set; }

        /// <summary>
        /// 下一个ID；
        /// 由剧情子项支持顺序播放进行链式调用；
        /// </summary>
        public int NextID { get; set; }

        /// <summary>
        /// 是否能打断剧情
        /// </summary>
        public bool CanEsc { get; set; }

        #endregion





    }
}
