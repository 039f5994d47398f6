/*
 * Describes one character status (buff or debuff) as a data record: its identity, timing,
 * stacking, combo and effect-display settings. Its combat numbers are not stored on the record.
 * FightAttribute fetches them on demand from LObjectIndex by the status's ID, so ID must be set
 * before that property is read. Copy transfers the descriptive settings onto a caller-supplied
 * instance and returns that same instance, letting one record seed another.
 */
using Assets.Scripts.Model.Logic;
using Lemon;
using Assets.Scripts.Model.DAL;
using UnityEngine;
namespace Assets.Scripts.Model.Entity
{
    public class ECharStatusModel : EBase
    {
        /// <summary>
        /// Cached result of the FightAttribute lookup. It stays null until the property is first
        /// read, and Copy does not carry it over.
        /// </summary>
        private EStatusFightAttribute _FightAttribute;
        /// <summary>
        /// 状态ID
        /// </summary>
        public int ID { set; get; }
        /// <summary>
        /// 状态名称
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// 状态图片
        /// </summary>
        public string Icon { set; get; }
        /// <summary>
        /// 持续时间
        /// </summary>
        public float LastTime { set; get; }
        /// <summary>
        /// 是否可叠加
        /// </summary>
        public bool IsOverlying { set; get; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { set; get; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Note { set; get; }
        /// <summary>
        /// 效果-字符串
        /// </summary>
        public string Effects { set; get; }
        /// <summary>
        /// 状态对应的抗性值
        /// </summary>
        public int Tolerance { set; get; }
        /// <summary>
        /// 累计tick时间间隔
        /// </summary>
        public float deltTime { set; get; }
        /// <summary>
        /// 可叠加次数
        /// </summary>
        public int LastCount { set; get; }
        /// <summary>
        /// 计次时间
        /// </summary>
        public float CountCoolingTime { set; get; }
        /// <summary>
        /// 是否是BUFF
        /// </summary>
        public bool isBuff { set; get; }
        /// <summary>
        /// 成功概率
        /// </summary>
        public int SuccessScale { set; get; }
        /// <summary>
        /// 方向是否限制判定
        /// </summary>
        public DirectionType isJudgeFoward { set; get; }
        /// <summary>
        /// 延时触发技能时间
        /// </summary>
        public float TriggerDelayTime { set; get; }
        /// <summary>
        /// 最大触发层次
        /// </summary>
        public int MaxTriggerLayer { set; get; }
        /// <summary>
        /// 相关状态ID
        /// </summary>
        public int RelatedStatusID { set; get; }

        /// <summary>
        /// 减益状态
        /// </summary>
        public bool IsDerateStatus { set; get; }
        /// <summary>
        /// 特效播放位置
        /// </summary>
        public EffectPlayPositionType EffectPlayPosition { set; get; }
        /// <summary>
        /// 如果两种buff属性一样的情况下，特效优先级
        /// </summary>
        public int EffectPriority { set; get; }
        /// <summary>
        /// 是否倒计时
        /// </summary>
        public bool IsCountDown { set; get; }
        /// <summary>
        /// 相关联的时间来控制状态
        /// </summary>
        public int RelatedTimeStatusID { set; get; }
        /// <summary>
        /// 关联的时间控制状态影响隐藏
        /// </summary>
        public bool isRelatedHideStaus { set; get; }
        /// <summary>
        /// 将自身作为重复加载状态时才需要设置的冷却时间
        /// </summary>
        public float AddStatusCoolingTime { set; get; }

        /// <summary>
        /// 是否需要按连击数来叠加效果
        /// </summary>
        public bool IsRelatedCombo { set; get; }
        /// <summary>
        /// 按连击数叠加需要的基准数
        /// </summary>
        public int ComboTolerance { set; get; }
        /// <summary>
        /// 最大连击数
        /// </summary>
        public int MaxComboTolerance { get; set; }
        /// <summary>
        /// 绑定骨骼名
        /// </summary>
        public string BoneName { get; set; }
        /// <summary>
        /// 技能增加的成功率
        /// </summary>
        public int AddSuccessScale { set; get; }

        /// <summary>
        /// 状态属性
        /// </summary>
        [NotDataField]
        public EStatusFightAttribute FightAttribute
        {
            get
            {
                // The lookup runs whenever nothing is cached, so a null result is retried on every
                // read. It also runs on every read while inside the Unity editor, so there each
                // read returns a fresh lookup rather than the cached one.
                if (_FightAttribute == null || Application.isEditor)
                {
                    // Matches by ModelType.Status and this record's ID. Outside the editor, if ID
                    // changes after a successful first read, the earlier cached value is still
                    // returned.
                    _FightAttribute = LObjectIndex.GetStatusFightAttributeByTypeAndOwnerID(ModelType.Status, this.ID);
                }
                return _FightAttribute;
            }
        }
        /// <summary>
        /// 复制一份
        /// </summary>
        /// <returns></returns>
        public ECharStatusModel Copy(ECharStatusModel targetObj)
        {
            // targetObj must be non-null; it is written to and returned. ID, BoneName and
            // AddSuccessScale are not copied, so the target keeps its own values. Because ID stays
            // the target's, the target's FightAttribute still resolves by its own ID.
            targetObj.Name = this.Name;
            targetObj.Icon = this.Icon;
            targetObj.LastTime = this.LastTime;
            targetObj.LastCount = this.LastCount;
            targetObj.CountCoolingTime = this.CountCoolingTime;
            targetObj.IsOverlying = this.IsOverlying;
            targetObj.isBuff = this.isBuff;
            targetObj.isJudgeFoward = this.isJudgeFoward;
            targetObj.isRelatedHideStaus = this.isRelatedHideStaus;
            targetObj.IsCountDown = this.IsCountDown;
            targetObj.IsDerateStatus = this.IsDerateStatus;
            targetObj.AddStatusCoolingTime = this.AddStatusCoolingTime;
            targetObj.EffectPlayPosition = this.EffectPlayPosition;
            targetObj.EffectPriority = this.EffectPriority;
            targetObj.Effects = this.Effects;
            targetObj.Description = this.Description;
            targetObj.deltTime = this.deltTime;
            targetObj.TriggerDelayTime = this.TriggerDelayTime;
            targetObj.Note = this.Note;
            targetObj.Tolerance = this.Tolerance;
            targetObj.IsRelatedCombo = this.IsRelatedCombo;
            targetObj.ComboTolerance = this.ComboTolerance;
            targetObj.MaxComboTolerance = this.MaxComboTolerance;
            targetObj.MaxTriggerLayer = this.MaxTriggerLayer;
            targetObj.RelatedStatusID = this.RelatedStatusID;
            targetObj.RelatedTimeStatusID = this.RelatedTimeStatusID;
            targetObj.SuccessScale = this.SuccessScale;
            return targetObj;
        }
    }
}
