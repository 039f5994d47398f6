/*
 * Serializable entity describing what a map game object does at a given frame. It spawns a named
 * range with a lifetime, retrigger count and interval, a trigger limit, side filters, a ray check
 * and parent links, then fires the EventName callback with up to twenty string parameters. The
 * constructor sets non-zero defaults for the trigger limit and the ray check. Copy duplicates
 * every property into a fresh instance, so the copy's properties can be reassigned without
 * changing the source.
 */
using Assets.Scripts.Model.Logic;
using System;
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 存储地图游戏对象的 事件的 实体类
    /// </summary>
    [Serializable]
    public class EGameObjectEvent : EBase
    {
        /// <summary>
        /// These defaults differ from the type's zero values; without them a freshly built event
        /// would have a trigger limit of 0 and ray judging off.
        /// </summary>
        public EGameObjectEvent() {
            // An event whose data never sets the limit keeps the largest value an int can hold.
            this.RangeTriggerCountLimit = int.MaxValue;
            // Ray judging is on unless the loaded data turns it off.
            this.RangeRayJudge = true;
            // These two false assignments match the default bool value and make the starting side
            // filters explicit.
            this.RangeKnockdownEvent = false;
            this.RangeFriendlyEvent = false;
        }
        /// <summary>
        /// id
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 游戏对象ID
        /// </summary>
        public int ObjectID { get; set; }

        /// <summary>
        /// 触发的帧数
        /// </summary>
        public int Frame { get; set; }

        /// <summary>
        /// 范围对象 名字
        /// </summary>
        public string RangeName { get; set; }

        /// <summary>
        /// 范围对象的生存时间
        /// </summary>
        public double RangeLifeTime { get; set; }

        /// <summary>
        /// 触发的次数
        /// </summary>
        public int RangeRetriggerTimes { get; set; }

        /// <summary>
        /// 重复触发的间隔
        /// </summary>
        public double RangeRetriggerInterval { get; set; }

        /// <summary>
        /// 触发场景跳转ID
        /// </summary>
        public double RangeSceneBreakID { get; set; }
        /// <summary>
        /// 销毁父类对象
        /// </summary>
        public bool RangeDestroyParent { get; set; }
        /// <summary>
        /// 触发次数上限
        /// </summary>
        public int RangeTriggerCountLimit { get; set; }
        /// <summary>
        /// 友方的 事件触发
        /// </summary>
        public bool RangeFriendlyEvent { get; set; }
        /// <summary>
        /// 敌方的 事件触发
        /// </summary>
        public bool RangeKnockdownEvent { get; set; }
        /// <summary>
        /// 激光射线检测,检查新对象是否有障碍阻挡
        /// </summary>
        public bool RangeRayJudge { get; set; }
        /// <summary>
        /// 游戏对象摧毁时，当前范围也要被摧毁
        /// </summary>
        public string RangeParent { get; set; }
        /// <summary>
        /// 是否把自己包含到 友方事件中
        /// </summary>
        public bool RangeContainsSelfByFriendly { get; set; }
        /// <summary>
        /// 事件回调
        /// </summary>
        public ParmaEventType EventName { get; set; }
        /// <summary>
        /// 事件的参数1
        /// </summary>
        public string EventParam1 { get; set; }
        /// <summary>
        /// 事件的参数2
        /// </summary>
        public string EventParam2 { get; set; }
        /// <summary>
        /// 事件的参数3
        /// </summary>
        public string EventParam3 { get; set; }
        /// <summary>
        /// 事件的参数4
        /// </summary>
        public string EventParam4 { get; set; }
        /// <summary>
        /// 事件的参数5
        /// </summary>
        public string EventParam5 { get; set; }
        /// <summary>
        /// 事件的参数6
        /// </summary>
        public string EventParam6 { get; set; }
        /// <summary>
        /// 事件的参数7
        /// </summary>
        public string EventParam7 { get; set; }
        /// <summary>
        /// 事件的参数8
        /// </summary>
        public string EventParam8 { get; set; }
        /// <summary>
        /// 事件的参数9
        /// </summary>
        public string EventParam9 { get; set; }
        /// <summary>
        /// 事件的参数10
        /// </summary>
        public string EventParam10 { get; set; }
        /// <summary>
        /// 事件的参数11
        /// </summary>
        public string EventParam11 { get; set; }
        /// <summary>
        /// 事件的参数12
        /// </summary>
        public string EventParam12 { get; set; }
        /// <summary>
        /// 事件的参数13
        /// </summary>
        public string EventParam13 { get; set; }
        /// <summary>
        /// 事件的参数14
        /// </summary>
        public string EventParam14 { get; set; }
        /// <summary>
        /// 事件的参数15
        /// </summary>
        public string EventParam15 { get; set; }
        /// <summary>
        /// 事件的参数16
        /// </summary>
        public string EventParam16 { get; set; }
        /// <summary>
        /// 事件的参数17
        /// </summary>
        public string EventParam17 { get; set; }
        /// <summary>
        /// 事件的参数18
        /// </summary>
        public string EventParam18 { get; set; }
        /// <summary>
        /// 事件的参数19
        /// </summary>
        public string EventParam19 { get; set; }
        /// <summary>
        /// 事件的参数20
        /// </summary>
        public string EventParam20 { get; set; }

        /// <summary>
        /// Assigns each of the 36 properties declared in this class onto a new instance.
        /// Reassigning a property on either instance afterwards leaves the other unchanged.
        /// </summary>
        public EGameObjectEvent Copy()
        {
            // The constructor runs first and sets its defaults, but every one of them is
            // overwritten below. The copy therefore takes the source's trigger limit and ray
            // setting rather than the defaults.
            EGameObjectEvent eEvent = new EGameObjectEvent();

            // The ID is copied unchanged, so the copy and the source carry the same ID. A caller
            // that needs a distinct ID has to assign one afterwards.
            eEvent.ID = this.ID;

            eEvent.ObjectID = this.ObjectID;

            // Frame is copied as is, so the duplicate fires at the same frame unless the caller
            // changes it.
            eEvent.Frame = this.Frame;

            eEvent.RangeName = this.RangeName;

            eEvent.RangeLifeTime = this.RangeLifeTime;

            eEvent.RangeRetriggerTimes = this.RangeRetriggerTimes;

            eEvent.RangeRetriggerInterval = this.RangeRetriggerInterval;

            eEvent.RangeSceneBreakID = this.RangeSceneBreakID;

            eEvent.RangeDestroyParent = this.RangeDestroyParent;

            // Copied explicitly: leaving it out would give the copy the constructor's int.MaxValue
            // instead of the source's limit.
            eEvent.RangeTriggerCountLimit = this.RangeTriggerCountLimit;

            eEvent.RangeFriendlyEvent = this.RangeFriendlyEvent;

            eEvent.RangeKnockdownEvent = this.RangeKnockdownEvent;

            // Copied for the same reason: a source with ray judging switched off would otherwise
            // come back switched on from the constructor default.
            eEvent.RangeRayJudge = this.RangeRayJudge;

            // RangeParent is a string, and strings are immutable. Sharing the reference means
            // neither instance can change the other's value.
            eEvent.RangeParent = this.RangeParent;

            eEvent.RangeContainsSelfByFriendly = this.RangeContainsSelfByFriendly;

            // EventName selects the callback, so the copy fires the same callback as the source.
            eEvent.EventName = this.EventName;

            // The twenty parameters are strings, so the copy starts with identical values while
            // each instance can be reassigned on its own.
            eEvent.EventParam1 = this.EventParam1;

            eEvent.EventParam2 = this.EventParam2;

            eEvent.EventParam3 = this.EventParam3;

            eEvent.EventParam4 = this.EventParam4;

            eEvent.EventParam5 = this.EventParam5;

            eEvent.EventParam6 = this.EventParam6;

            eEvent.EventParam7 = this.EventParam7;

            eEvent.EventParam8 = this.EventParam8;

            eEvent.EventParam9 = this.EventParam9;

            eEvent.EventParam10 = this.EventParam10;

            eEvent.EventParam11 = this.EventParam11;

            eEvent.EventParam12 = this.EventParam12;

            eEvent.EventParam13 = this.EventParam13;

            eEvent.EventParam14 = this.EventParam14;

            eEvent.EventParam15 = this.EventParam15;

            eEvent.EventParam16 = this.EventParam16;

            eEvent.EventParam17 = this.EventParam17;

            eEvent.EventParam18 = this.EventParam18;

            eEvent.EventParam19 = this.EventParam19;

            eEvent.EventParam20 = this.EventParam20;

            // A property added to this class must also be assigned above, or every copy will
            // silently keep that property's default.
            return eEvent;
        }


    }
}
