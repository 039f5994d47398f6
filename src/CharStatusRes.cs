/*
 * Holds the runtime state of one status effect on a character. That state covers duration and
 * cooldown counters, stack layers, delayed-trigger settings, the caster and its skill,
 * damage-over-time counters and effect playback data. Apart from GetModel, which returns whatever
 * resModel holds, it has no logic. All fields are public and start at their type defaults, so
 * reference fields such as statusFuncEventList and HitEffect are null until assigned.
 */
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;
using UnityEngine;

public class CharStatusRes
{

        public int MoldeID;                //状态ID
        public int PropID;
        public float m_CurLastTime;           //状态影响的时间长度
        public float m_loopDeltTime;          //每一帧的时间 
        public float m_CountCoolingTime;          //计算状态CD

        public EStatusFightAttribute FightAttribute;
        public string PeriodicitySkillEventInfo;
        public int PassiveSkillID;                                                      //子状态ID


        public int SuccessScale;               //施放状态成功的概率                                                           
        public int m_CurLastCount;            //当前状态叠加层数

        public int m_AddBufferCount;         //被状态叠加的层数
        public int m_ExtrasStatusID;         //该状态可以触发的Status ID列表

        public EStatusAttributeScale StatusScale;

        /// <summary>
        /// Groups the status's function events by StatusFuncType, one list per type.
        /// </summary>
        public Dictionary<StatusFuncType, List<EStatusFuncEvent>> statusFuncEventList;

        public bool m_isTrigger;                   //控制是否延迟触发    
        public float TriggerDelayTime;             //状态延迟触发时间
        public bool m_IsGetAddTime;                  //来自扩展
        public int LastTriggerLayer;               // 触发状态的叠加层数
        public string m_TransformID;                   //物体组ID
        public int MaxTriggerLayer;                      //技能触发最大叠加层数

        public float TriggerValidTime;                  //延迟触发生效时间（在此时间内如果有连续施放者，则会重置施法时间）

        public bool m_IsDerateStatus;                     //检测是否是能降低状态等级的扣血buffer

        public int m_effectPriority;
        public EffectPlayPositionType effPositionType;

        public ECharStatusModel resModel;
        public GameObject StatusCaster;
        public float InitDamage;
        public int CasterSkillID;
        public int loseLifeCount;                //持续扣血次数
        public int loseLifeValCount;             //持续扣命值
        public float m_CurrentAddStatusCoolingTime;

        public List<string> HitEffect;

        public ECharStatusModel GetModel()
        {
            return resModel;
        }

}
