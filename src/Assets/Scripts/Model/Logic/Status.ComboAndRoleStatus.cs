/*
 * Reads a character's active status-function events and turns their string parameters into combat
 * decisions. These decisions cover which replisome objects answer a trigger, combo stacks and
 * remaining time, silence checks, special-hit counters, skill damage and cooldown modifiers,
 * attack type overrides, drop multipliers and persistent role stacks. Most methods follow one
 * pattern: fetch the events of one StatusFuncType through GetCurrentStatusFuncEventList or
 * GetCharStatusInfo, filter them by a skill ID string or by IsExecuteEvent, then parse Paramet1 to
 * Paramet5 and either sum them, pick one, or fire another status or skill. Several methods write
 * back into per-character state such as CharStatesParams counters, IMRole counts and CharStatusRes
 * delay timers, so repeated calls build on earlier ones. Floats are parsed with the invariant
 * culture, and where bool.Parse, int.Parse or float.Parse are used instead of TryParse, malformed
 * table values throw.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Lemon;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// 状态逻辑处理
    /// </summary>
    public partial class Status
    {

        /// <summary>
        /// 获取触发替身攻击消息对象
        /// </summary>
        /// <returns></returns>
        public static List<GameObject> GetTriggerReplisomeEventObjs(GameObject Launcher, CharStatusRes cRes)
        {
            // Starts as an empty list, so each early exit hands back an empty, non-null result the
            // caller can iterate.
            List<GameObject> triggerReplisomeObjs = new List<GameObject>();
            // Without a CharInstanceModel there is no replisome list to read, so the launcher is
            // treated as having none.
            CharInstanceModel cModel = Launcher.GetComponent<CharInstanceModel>();
            if (null == cModel)
                return triggerReplisomeObjs;

            //这里“替身攻击者”是触发的替身攻击者，由此开始过滤起来，一定有替身攻击者，否则不会飞来飞去了。
            List<GameObject> replisomeObjs = cModel.GetSpecialReplisomeList();
            if (replisomeObjs.Count > 0)
            {
                // The list is indexed by ReplisomeTriggerEvent without the ContainsKey check used
                // in RoleStatusAdd, so cRes is expected to carry that function type.
                List<EStatusFuncEvent> eventList = cRes.statusFuncEventList[StatusFuncType.ReplisomeTriggerEvent];
                bool isSleep = false;
                for (int j = 0; j < eventList.Count; j++)
                {
                    // One event with Paramet1 set to true is enough: the first such event ends the
                    // scan and every replisome is selected regardless of range. bool.Parse accepts
                    // only true or false, ignoring case, and throws otherwise.
                    bool wakeStatus = bool.Parse(eventList[j].Paramet1); 
                    if (wakeStatus)
                    {
                        isSleep = true;
                        break;
                    }
                }
                if (isSleep)
                {
                    triggerReplisomeObjs = replisomeObjs;
                }
                else
                {
                    // Otherwise each event selects replisomes by range: Paramet2 true picks
                    // near-attack replisomes and false picks the others. Two events with opposite
                    // values together select all of them, and the Contains checks stop an object
                    // being added twice when events repeat a value.
                    for (int j = 0; j < eventList.Count; j++)
                    {
                        bool isNear = bool.Parse(eventList[j].Paramet2);

                        for (int k = 0; k < replisomeObjs.Count; k++)
                        {
                            // GetComponent<ReplisomeObj>() is read for each object, so every entry
                            // in the special replisome list is expected to carry that component.
                            if (isNear && replisomeObjs[k].GetComponent<ReplisomeObj>().isNearAttackReplisome && !triggerReplisomeObjs.Contains(replisomeObjs[k]))
                            {
                                triggerReplisomeObjs.Add(replisomeObjs[k]);
                            }
                            else if (!isNear && !replisomeObjs[k].GetComponent<ReplisomeObj>().isNearAttackReplisome && !triggerReplisomeObjs.Contains(replisomeObjs[k]))
                            {
                                triggerReplisomeObjs.Add(replisomeObjs[k]);
                            }
                        }
                    }
                }
            }
            return triggerReplisomeObjs;
        }

        /// <summary>
        /// 用于与combo断点的检测
        /// </summary>
        /// <param name="Recevier"></param>
        public static int GetCharComboCount(GameObject Recevier)
        {
            // Among the receiver's ComboCount statuses, the one whose configured LastTime is
            // largest wins, and the strict less-than keeps the earliest on ties. For configured
            // times 2, 5, 5 the second entry is chosen.
            List<CharStatusRes> cRes = GetCharStatusInfo(StatusFuncType.ComboCount, Recevier);
            if (cRes.Count > 0)
            {
                CharStatusRes exRes = cRes[0];
                 for (int i = 1; i < cRes.Count; i++)
                 {
                     if (exRes.GetModel().LastTime < cRes[i].GetModel().LastTime)
                     {
                         exRes = cRes[i];
                     }
                 }

                // A chosen status whose remaining time m_CurLastTime has run down to zero counts
                // as a broken combo and gives 0 even though the status still exists. Otherwise its
                // stack count m_AddBufferCount is the combo count.
                if (null != exRes && exRes.m_CurLastTime > 0)
                {
                    return exRes.m_AddBufferCount;
                }
            }
            return 0;
        }
        /// <summary>
        /// 获取Combo的有效时间
        /// </summary>
        /// <param name="Recevier"></param>
        /// <returns></returns>
        public static float GetCharComboValidTime(GameObject Recevier)
        {
            // Uses the same selection as GetCharComboCount, so the time returned belongs to the
            // same status whose stacks that method reports.
            List<CharStatusRes> cRes = GetCharStatusInfo(StatusFuncType.ComboCount, Recevier);
            if (cRes.Count > 0)
            {
                CharStatusRes exRes = cRes[0];
                for (int i = 1; i < cRes.Count; i++)
                {
                    if (exRes.GetModel().LastTime < cRes[i].GetModel().LastTime)
                    {
                        exRes = cRes[i];
                    }
                }

                // Returns the remaining time rather than the configured LastTime, so 0 means no
                // combo is live.
                if (null != exRes && exRes.m_CurLastTime > 0)
                {
                    return exRes.m_CurLastTime;
                }
            }
            return 0;
        }

        /// <summary>
        /// 显示连击点数字
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="id"></param>
        public static void ShowComboPoint(GameObject Launcher, int id)
        {
        }

        /// <summary>
        /// 是否静音反弹小刀
        /// </summary>
        /// <param name="Recevier"></param>
        /// <param name="IsJudgeCurrentMotion"></param>
        /// <returns></returns>
        public static bool IsSilenceReboundKnife(GameObject Recevier, bool IsJudgeCurrentMotion = false)
        {
            bool silenced = false;
            // Only Paramet1 of the Silence events governs this check, while IsSilenceDefendSkill
            // reads Paramet2 of the same events, so one event can silence either kind
            // independently.
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.Silence, Recevier);

            if (sfEvents.Count > 0)
            {
                // For the current player this returns true as soon as any Silence event exists,
                // before any parameter is parsed and without adding the display status.
                if (Recevier.name == LPlayerStatus.CurrentPlayer)
                {
                    //玩家不能被静音
                    return true;
                }
                for (int i = 0; i < sfEvents.Count; i++)
                {
                    EStatusFuncEvent sfEvent = sfEvents[i];
                    // bool.Parse throws on anything other than true or false, so every Silence
                    // event needs a valid Paramet1.
                    bool isSilence = bool.Parse(sfEvent.Paramet1);

                    if (isSilence)
                    {
                        silenced = true;

                        // The display status is added only when the caller is judging the motion
                        // in progress, so plain queries have no side effects. A missing or
                        // non-numeric Paramet3 leaves id at 0 and nothing is added.
                        if (IsJudgeCurrentMotion)
                        {
                            int id = 0;
                            int.TryParse(sfEvent.Paramet3, out id);

                            if (id > 0)
                            {
                                Status.AddStatusToChar(Recevier, Recevier, id);//再给Boss加个静音的状态，用来显示的
                            }
                        }

                        // Stops at the first silencing event, so at most one display status is
                        // added per call.
                        break;
                    }
                }
            }
            return silenced;
        }

        /// <summary>
        /// 是否静音防御技能
        /// </summary>
        /// <param name="Recevier"></param>
        /// <param name="IsJudgeCurrentMotion"></param>
        /// <returns></returns>
        private static bool IsSilenceDefendSkill(GameObject Recevier, bool IsJudgeCurrentMotion)
        {
            bool silenced = false;
            // Mirrors IsSilenceReboundKnife but tests Paramet2; both checks take the display
            // status ID from the same Paramet3 field.
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.Silence, Recevier);

            if (sfEvents.Count > 0)
            {
                if (Recevier.name == LPlayerStatus.CurrentPlayer)
                {
                    //玩家不会中此状态
                    return true;
                }
                for (int i = 0; i < sfEvents.Count; i++)
                {
                    EStatusFuncEvent sfEvent = sfEvents[i];
                    bool isSilence = bool.Parse(sfEvent.Paramet2);

                    if (isSilence)
                    {
                        silenced = true;

                        if (IsJudgeCurrentMotion)
                        {
                            int id = 0;
                            int.TryParse(sfEvent.Paramet3, out id);

                            if (id > 0)
                            {
                                Status.AddStatusToChar(Recevier, Recevier, id);//再给Boss加个静音的状态，用来显示的
                            }
                        }

                        break;
                    }
                }
            }
            return silenced;
        }

        /// <summary>
        /// 是否静音技能
        /// </summary>
        /// <param name="Recevier"></param>
        /// <param name="skillID"></param>
        /// <param name="IsJudgeCurrentMotion">是否判断技能</param>
        /// <returns></returns>
        public static bool IsSilenceSkill(GameObject Recevier, int skillID, bool IsJudgeCurrentMotion = false)
        {
            // IsCheckSilence sends the skill to the rebound-knife check; every other skill goes
            // through the defend-skill check.
            ESkills skillEntity = LBase.Get<ESkills>(skillID);
            bool silenced = false;

            //对反弹小刀做的特殊处理
            if (skillEntity.IsCheckSilence)
            {
                silenced = IsSilenceReboundKnife(Recevier, IsJudgeCurrentMotion);
            }
            else
            {
                // When judging the current motion, the defend check runs only if the receiver's
                // current defend skill string contains this skill's ClipName as a substring;
                // otherwise silenced stays false and no display status is added.
                if (IsJudgeCurrentMotion)
                {
                    string defendSkill = Recevier.GetComponent<CharCtr>().GetCharStateParams().m_CurrentDefendSkill;
                    if (!string.IsNullOrEmpty(defendSkill) && defendSkill.Contains(skillEntity.ClipName))
                    {
                        silenced = IsSilenceDefendSkill(Recevier, IsJudgeCurrentMotion);
                    }
                }
                else
                {
                    // Outside motion judging the defend check is asked directly, and because
                    // IsJudgeCurrentMotion is false on this path it never adds a display status.
                    silenced = IsSilenceDefendSkill(Recevier, IsJudgeCurrentMotion);
                }
            }
            return silenced;
        }

        /// <summary>
        /// 触发(装备类型)
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="Recevier"></param>
        /// <param name="hitPosition"></param>
        /// <param name="forword"></param>
        public static void TriggerEquipmentEffect(GameObject Launcher, GameObject Recevier, Vector3 hitPosition,bool forword)
        {
            // Events are read from the launcher's statuses, but the effect plays at the hit
            // position with the receiver passed along, so an equipment status on the attacker
            // shows on the target it hits.
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.EquipmentHitEffect, Launcher);
            if (sfEvents.Count > 0)
            {
                for (int i = 0; i < sfEvents.Count; i++)
                {
                    EStatusFuncEvent sfEvent = sfEvents[i];
                    // Each event with a non-empty Paramet1 plays its own effect, so several
                    // equipment statuses stack their visuals on one hit.
                    if (!string.IsNullOrEmpty(sfEvent.Paramet1))
                    {
                        Effect.PlayEffectByWorldPos(sfEvent.Paramet1, hitPosition, Recevier, true, forword);
                    }
                }
            }
        }

        /// <summary>
        /// 获取特殊受击次数
        /// </summary>
        /// <param name="Recevier"></param>
        public static void TriggerSpecialInjuredCount(GameObject Recevier)
        {
            //如果角色没有的特殊受伤次数
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.SpecialInjureCount, Recevier);
            // Returns before touching any state when the receiver has no SpecialInjureCount event,
            // so characters without it keep their counters untouched.
            if (sfEvents.Count == 0)
            {
                return;
            }

            CharInstanceModel cInsModel = Recevier.GetComponent<CharInstanceModel>();
            if (null == cInsModel)
            {
                return;
            }
            CharCtr cCtr = Recevier.GetComponent<CharCtr>();

            if (null == cCtr)
            {
                return;
            }
            // Only the first event is used; any further SpecialInjureCount events on the same
            // character are ignored for both counting and effects.
            EStatusFuncEvent sfEvent = sfEvents[0];
            
            //次数,间隔时间,时间，效果表现，次数#技能|次数#技能
            int count = 0;
            float deltaTime = 0f;
            float time = 0f;
            string effect = null;
            // TryParse leaves count, deltaTime and time at 0 when a field is missing or malformed,
            // instead of throwing.
            int.TryParse(sfEvent.Paramet1, out count);
            float.TryParse(sfEvent.Paramet2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out deltaTime);
            float.TryParse(sfEvent.Paramet3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out time);
            effect = sfEvent.Paramet4;
            string[] skillStr = null;
            if (!string.IsNullOrEmpty(sfEvent.Paramet5))
            {
                // Paramet5 holds hit-to-skill pairs such as 2#skillA|3#skillB, meaning the second
                // hit runs skillA and the third runs skillB.
                skillStr = sfEvent.Paramet5.Split('|');
            }

            Dictionary<int, string> skillDic = null;

            if (null != skillStr && skillStr.Length > 0)
            {
                skillDic = new Dictionary<int, string>();
                for (int i = 0; i < skillStr.Length; i++)
                {
                    string[] str = skillStr[i].Split('#');
                    // Each pair must contain '#', and Dictionary.Add throws on a repeated hit
                    // number, so 2#a|2#b fails here.
                    skillDic.Add(int.Parse(str[0]), str[1]);
                }
            }

            // These counters live on the receiver's CharStatesParams, so they persist from one
            // call to the next.
            CharStatesParams cStates = cCtr.GetCharStateParams();

            // Cooling values are copied from the event only while the stored delta is still 0, so
            // the first hit fixes them. The per-hit cooling time is the total divided by the
            // count: time 6 with count 3 gives 2.
            if (0 == cStates.m_SpecialCountCoolingDeltaTime)
            {
                cStates.m_SpecialCountCoolingDeltaTime = deltaTime;
                cStates.m_SpecialCountCoolingTime = time / count;
            }
            // Every hit raises the counter and restarts both current cooling timers from the
            // stored values.
            cStates.m_CurrentSpecialCount++;
            cStates.m_CurrentSpecialCountCoolingTime = cStates.m_SpecialCountCoolingTime;
            cStates.m_CurrentSpecialCountCoolingDeltaTime = cStates.m_SpecialCountCoolingDeltaTime;

            if (null != skillDic && skillDic.Count > 0)
            {
               // The skill lookup happens before the wrap-around below, so a pair keyed by the
               // full count still fires: with count 3 and 3#X, the third hit runs X and then
               // resets the counter.
               if (skillDic.ContainsKey(cStates.m_CurrentSpecialCount) == true)
               {
                   LCharSkillExecutor.Executor(Recevier.GetComponent<CharActionCallBacks>(),
                       cCtr.GetRealRoleName(),
                       skillDic[cStates.m_CurrentSpecialCount]);
               }
            }

            // Reaching the configured count wraps the counter to 0, so with count 3 successive
            // hits read 1, 2, 0, 1.
            if (cStates.m_CurrentSpecialCount >= count)
            {
                cStates.m_CurrentSpecialCount = 0;
            }
            if (!string.IsNullOrEmpty(effect))
            {
                // Counter 1 starts the visual with PlayStatusEffect. Later values update its stack
                // number, and a 0 after a wrap goes through UpdateSpecialInjuredCountEffect, which
                // removes it.
                if (1 == cStates.m_CurrentSpecialCount)
                {
                    Status.PlayStatusEffect(Recevier, effect, Status.GetCurrentCharStatusInfo(sfEvent, Recevier).MoldeID, EffectPlayPositionType.Middle, cStates.m_CurrentSpecialCount);
                }
                else
                {
                    UpdateSpecialInjuredCountEffect(Recevier, cStates.m_CurrentSpecialCount);
                }
            }
        }

        /// <summary>
        /// 更新特殊受击效果
        /// </summary>
        /// <param name="Recevier"></param>
        /// <param name="count"></param>
        public static void UpdateSpecialInjuredCountEffect(GameObject Recevier, int count)
        {
            // Looks the event up again instead of receiving it, so this method can also be called
            // on its own to refresh the visual for a given count.
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.SpecialInjureCount, Recevier);
            if (sfEvents.Count == 0)
            {
                return;
            }
             EStatusFuncEvent sfEvent = sfEvents[0];
            string effect = sfEvent.Paramet4;

            if (!string.IsNullOrEmpty(effect))
            {
                // A count of 0 removes the effect registered under the owning status's model ID;
                // any other count refreshes the shown stacks to that value.
                if (count == 0)
                {
                    Recevier.GetComponent<CharCtr>().RemoveStatusEffect(Status.GetCurrentCharStatusInfo(sfEvent, Recevier).MoldeID, effect);
                }
                else
                {
                    UpdateStatusEffect(Recevier, Status.GetCurrentCharStatusInfo(sfEvent, Recevier), count);
                }
            }
        }

        /// <summary>
        /// 获取技能连击点数增加次数
        /// </summary>
        /// <param name="Recevier"></param>
        /// <param name="skillID"></param>
        /// <returns></returns>
        public static int GetSkillExtraComboCount(GameObject Recevier, int skillID)
        {
            // Sums Paramet2 over every SkillExtraComboCount event whose Paramet1 equals the skill
            // ID written as a plain decimal string; two events for skill 12 with values 1 and 2
            // give 3.
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.SkillExtraComboCount, Recevier);
            if (sfEvents.Count == 0)
            {
                return 0;
            }

            int count = 0;
            for (int i = 0; i < sfEvents.Count; i++)
            {
                EStatusFuncEvent sfEvent = sfEvents[i];
                // The comparison is textual, so a table value such as 012, or one with spaces,
                // never matches skill 12.
                if (sfEvent.Paramet1 == string.Empty + skillID)
                {
                    int extraCount = 0;
                    // A malformed Paramet2 adds 0 rather than throwing.
                    int.TryParse(sfEvent.Paramet2, out extraCount);
                    count += extraCount;
                }
            }

            return count;
        }

        /// <summary>
        /// 获取技能连击额外攻击
        /// </summary>
        /// <param name="Recevier"></param>
        /// <param name="skillID"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static string GetSkillExtraComboAttack(GameObject Recevier, int skillID, int count)
        {
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.SkillExtraComboCount, Recevier);
            if (sfEvents.Count == 0)
            {
                // 0#0 is the neutral answer for no events, for no matching skill, or for a combo
                // index past the end of the list.
                return "0#0";
            }
            string value = "0#0";
            for (int i = 0; i < sfEvents.Count; i++)
            {
                EStatusFuncEvent sfEvent = sfEvents[i];
                if (sfEvent.Paramet1 == string.Empty + skillID && !string.IsNullOrEmpty(sfEvent.Paramet3))
                {
                    // Paramet3 lists one entry per combo count, separated by '|'. With 10#5|20#8
                    // and count 1 the result is 20#8, and the entry is returned unparsed.
                    string[] values = sfEvent.Paramet3.Split('|');
                    // Later matching events overwrite earlier ones, so when several events name
                    // the same skill, the last one in list order that has enough entries decides.
                    if (values.Length > count)
                    {
                        value = values[count];
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// 获取加成比例
        /// </summary>
        /// <param name="Recevier"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static float GetAddPercent(GameObject Recevier, StatusFuncType type)
        {
            // Adds Paramet1 of every event of the given type, with no skill filter and no
            // IsExecuteEvent check. Values 0.1 and 0.25 give 0.35, and malformed values count as
            // 0.
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(type, Recevier);
            if (sfEvents.Count == 0)
            {
                return 0f;
            }
            float per = 0f;
            for (int i = 0; i < sfEvents.Count; i++)
            {
                EStatusFuncEvent sfEvent = sfEvents[i];
                float percent = 0f;
                float.TryParse(sfEvent.Paramet1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out percent);
                per += percent;
            }

            return per;
        }

        /// <summary>
        /// 获取技能伤害
        /// </summary>
        /// <param name="Recevier"></param>
        /// <param name="skillID"></param>
        /// <returns></returns>
        public static void GetSkillDamage(GameObject Recevier, int skillID,
            ref int attack, ref float attackPer)
        {
            // Collects flat damage from Paramet2 and a ratio from Paramet3 over every
            // ChangeSkillDamage event that names this skill.
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.ChangeSkillDamage, Recevier);
            if (sfEvents.Count > 0)
            {
                int count = 0;
                float per = 0f;
                for (int i = 0; i < sfEvents.Count; i++)
                {
                    EStatusFuncEvent sfEvent = sfEvents[i];
                    if (sfEvent.Paramet1 == string.Empty + skillID)
                    {
                        int eventAttack = 0;
                        int.TryParse(sfEvent.Paramet2, out eventAttack);
                        count += eventAttack;

                        float eventAttackPer = 0f;
                        float.TryParse(sfEvent.Paramet3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out eventAttackPer);
                        per += eventAttackPer;
                    }
                }

                // The sums replace the caller's values instead of adding to them, and only when at
                // least one of them is positive. With no match, or only zero or negative totals,
                // attack and attackPer keep what the caller passed in, unlike GetSkillExtraDamage,
                // which adds onto them.
                if (count > 0 || per > 0)
                {
                    attack = count;
                    attackPer = per;
                }
            }
        }

        /// <summary>
        /// 触发暗影之舞
        /// </summary>
        /// <param name="launcher"></param>
        /// <param name="ShadowObj"></param>
        public static void TriggerShadowDanceEvent(GameObject launcher, GameObject ShadowObj)
        {
            // Each status carrying ShadowDanceTrigger fires its StatusTrigger model aimed at the
            // shadow object rather than at the launcher.
            List<CharStatusRes> charRes = GetCharStatusInfo(StatusFuncType.ShadowDanceTrigger, launcher);
            if (charRes.Count > 0)
            {
                for (int i = 0; i < charRes.Count; i++)
                {
                    CharStatusRes res = charRes[i];
                    ExcuteStatusEvent(ModelType.StatusTrigger, res.MoldeID, ShadowObj);
                }
            }
        }


        /// <summary>
        /// 死亡伤害
        /// </summary>
        /// <param name="launcher"></param>
        /// <param name="damage"></param>
        public static void TriggerDeadDamageEvent(GameObject launcher, int damage)
        {
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.DeadDamage, launcher);
            if (sfEvents.Count > 0)
            {
                for (int i = 0; i < sfEvents.Count; i++)
                {
                    EStatusFuncEvent sfEvent = sfEvents[i];

                    CharStatusRes charRes = GetCurrentCharStatusInfo(sfEvent, launcher);
                    // TriggerDelayTime acts as a per-status cooldown: while it is above 0 the
                    // event is skipped, and it is reset from the model after a successful trigger.
                    if (charRes.TriggerDelayTime > 0)
                    {
                        continue;
                    }
                    if (!IsExecuteEvent(sfEvent, launcher))
                    {
                        continue;
                    }
                    // Paramet1 is a threshold, and int.Parse throws if it is not an integer. The
                    // magnitude of damage is compared, so with threshold 100 a damage of -80 or 80
                    // triggers and -120 does not.
                    int damageValue = int.Parse(sfEvent.Paramet1);
                    if (Math.Abs(damage) < damageValue)
                    {
                        string skill = sfEvent.Paramet2;

                        //检查一下该技能是否为冷却的
                        if (!launcher.GetComponent<CharInstanceModel>().IsCoolingTimeOfNoMotionTime(skill))
                        {
                            // The skill named in Paramet2 runs only when it is not cooling, but
                            // the status trigger and the cooldown reset below are applied either
                            // way.
                            LCharSkillExecutor.Executor(launcher.GetComponent<CharActionCallBacks>(), 
                                launcher.GetComponent<CharCtr>().GetRealRoleName(), 
                                skill);
                        }

                        ExcuteStatusEvent(ModelType.StatusTrigger, charRes.MoldeID, launcher);
                        charRes.TriggerDelayTime = charRes.GetModel().TriggerDelayTime;
                        // Returning after the first trigger means one call fires at most one
                        // DeadDamage event, even when several qualify.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 获取当前属性
        /// </summary>
        /// <param name="launcher"></param>
        /// <returns></returns>
        public static string GetAttackType(GameObject launcher)
        {
            string attackType = null;
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.ChangeAttackType, launcher);
            // A single ChangeAttackType event decides alone. With several, equipment decides which
            // one applies, and with none the result is null.
            if (sfEvents.Count == 1)
            {
                EStatusFuncEvent sfEvent = sfEvents[0];
                attackType = sfEvent.Paramet1;
            }
            else if (sfEvents.Count > 1)
            {
                IMRole role = launcher.GetComponent<CharInstanceModel>().RoleStatus;
                // A role with no equipment at all leaves attackType null when several events
                // compete.
                if (role.EquipmentList.Count > 0)
                {
                    IMRoleEquipment equipment = role.EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.Weapon);
                    
                    EProps weaponProps = null;
                    if (equipment != null)
                    {
                        weaponProps = LBase.Get<EProps>(equipment.PropsID);
                    }

                    //获取所有符印，并挑选出唯一属性的符印
                    IMRoleEquipment emphasisEquipment = null;
                    EProps emphasisProps = null;
                    // Only the first emphasis-slot item whose props are marked unique for attack
                    // type is kept, and any later ones are ignored.
                    List<IMRoleEquipment> emphasisEquipments = role.EquipmentList.Where(e => e.Slot == EquipmentSlot.EmphasisType1 || e.Slot == EquipmentSlot.EmphasisType2 || e.Slot == EquipmentSlot.EmphasisType3).ToList();
                    for (int i = 0; i < emphasisEquipments.Count; i++)
                    {
                        EProps props = LBase.Get<EProps>(emphasisEquipments[i].PropsID);
                        if (props.UniqueType == UniquenessType.AttackType)
                        {
                            emphasisEquipment = emphasisEquipments[i];
                            emphasisProps = props;
                            break;
                        }
                    }

                    // The weapon takes precedence, and emphasis items are consulted only when the
                    // weapon is absent or not marked unique for attack type. If neither qualifies,
                    // the result is null.
                    if (weaponProps != null && weaponProps.UniqueType == UniquenessType.AttackType)
                    {
                        attackType  = GetChangAttackType(equipment, sfEvents);
                    }
                    else if (emphasisProps != null && emphasisProps.UniqueType == UniquenessType.AttackType)
                    {
                        attackType = GetChangAttackType(emphasisEquipment, sfEvents);
                    }
                }
            }

            return attackType;
        }

        /// <summary>
        /// 获取修改属性状态
        /// </summary>
        /// <param name="Equipment"></param>
        /// <param name="sList"></param>
        /// <returns></returns>
        public static string GetChangAttackType(IMRoleEquipment Equipment, List<EStatusFuncEvent> sList)
        {
            // Walks the equipment's passive skill IDs, which are '|'-separated and parsed with
            // int.Parse, so a non-numeric entry throws.
            if (!string.IsNullOrEmpty(Equipment.PropsPassiveSkillIDs))
            {
                string[] skillIDs = Equipment.PropsPassiveSkillIDs.Split('|');

                foreach (string skillID in skillIDs)
                {
                    EPassiveSkills passiveSkill = LBase.Get<EPassiveSkills>(int.Parse(skillID));

                    // The first passive skill that lists any status IDs ends the search with a
                    // result, even when none of sList belongs to those statuses; later passive
                    // skills are not examined.
                    if (passiveSkill != null && !string.IsNullOrEmpty(passiveSkill.CharStatusIDs))
                    {
                        string[] statusIDs = passiveSkill.CharStatusIDs.Split('|');

                        // Picks the first event whose owner is one of this passive skill's
                        // statuses; when none matches, sEvent is null and null is returned.
                        EStatusFuncEvent sEvent = sList.FirstOrDefault(s => statusIDs.Contains(string.Empty + s.OwnerID));
                        return sEvent != null ? sEvent.Paramet1 : null;
                    }
                }
            }

            // Reached when the equipment has no passive skills or none of them lists status IDs.
            return null;
        }

        /// <summary>
        /// 触发掉落倍率
        /// </summary>
        /// <param name="launcher"></param>
        /// <param name="isGold"></param>
        /// <returns></returns>
        public static float TriggerDropPropNumPercent(GameObject launcher, bool isGold)
        {
            float percent = 0f;
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.DropPropNumPercent, launcher);
            if (sfEvents.Count > 0)
            {
                for (int i = 0; i < sfEvents.Count; i++)
                {
                    EStatusFuncEvent sfEvent = sfEvents[i];
                    if (!IsExecuteEvent(sfEvent, launcher))
                    {
                        continue;
                    }
                    // Paramet1 says whether the event applies to gold or to other drops, and
                    // Paramet2 is its percent; both use Parse and throw on malformed data. Only
                    // events whose kind matches isGold are summed, so gold events 0.2 and 0.3 give
                    // 0.5 for a gold drop and 0 for an item drop.
                    bool isGoldEvent = bool.Parse(sfEvent.Paramet1);
                    float eventPercent = float.Parse(sfEvent.Paramet2, CultureInfo.InvariantCulture);
                    if (isGoldEvent && isGold)
                    {
                        percent += eventPercent;
                    }
                    else if (!isGoldEvent && !isGold)
                    {
                        percent += eventPercent;
                    }
                 }
            }
            return percent;
        }

        /// <summary>
        /// 是否无效化该范围的所有技能
        /// </summary>
        /// <param name="launcher"></param>
        /// <param name="skillID"></param>
        /// <returns></returns>
        public static bool IsInvalidForAllEnemyInArea(GameObject launcher, int skillID)
        {
            // A null launcher counts as no invalidation instead of failing.
            if (null == launcher)
            {
                return false;
            }

            bool invalid = false;
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.AllEnemyTriggerInArea, launcher);
            if (sfEvents.Count > 0)
            {
                for (int i = 0; i < sfEvents.Count; i++)
                {
                    EStatusFuncEvent sfEvent = sfEvents[i];
                    if (!IsExecuteEvent(sfEvent, launcher))
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(sfEvent.Paramet1))
                    {
                        // Paramet1 is a '|'-separated list of skill IDs compared as text, and the
                        // first executable event listing this skill ends the search with true.
                        string[] skills = sfEvent.Paramet1.Split('|');
                        if (skills.Contains(string.Empty + skillID))
                        {
                            invalid = true;
                            break;
                        }
                    }
                }
            }
            return invalid;
        }

        /// <summary>
        /// 获取技能额外伤害
        /// </summary>
        /// <param name="Recevier"></param>
        /// <param name="skillID"></param>
        /// <param name="attack"></param>
        /// <param name="attackPer"></param>
        public static void GetSkillExtraDamage(GameObject Recevier, int skillID, ref int attack, ref float attackPer)
        {
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.SkillExtraDamage, Recevier);
            if (sfEvents.Count > 0)
            {
                // Starts from the caller's values so that matching events add to them; with attack
                // 10 and one matching event of 5, attack becomes 15.
                int count = attack;
                float per = attackPer;
                for (int i = 0; i < sfEvents.Count; i++)
                {
                    EStatusFuncEvent sfEvent = sfEvents[i];
                    if (sfEvent.Paramet1 == string.Empty + skillID)
                    {
                        int eventAttack = 0;
                        int.TryParse(sfEvent.Paramet2, out eventAttack);
                        count += eventAttack;

                        float eventAttackPer = 0f;
                        float.TryParse(sfEvent.Paramet3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out eventAttackPer);
                        per += eventAttackPer;
                    }
                }

                // Writes back whenever any SkillExtraDamage event exists, even if none matched the
                // skill, in which case the values come out unchanged.
                attack = count;
                attackPer = per;
            }
        }

        /// <summary>
        /// 获取技能冷却比例减免值
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="skillID"></param>
        /// <returns></returns>
        public static float GetSkillCoolingTimePercent(GameObject Launcher, int skillID)
        {
            float per = 0f;
            // Events failing IsExecuteEvent are skipped, and the rest add Paramet2 only when
            // Paramet1 equals the skill ID text. Values 0.1 and 0.15 for the same skill give 0.25,
            // and a malformed Paramet2 contributes 0.
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.SkillCoolingTimePercent, Launcher);
            foreach (EStatusFuncEvent s in sfEvents)
            {
                if (!IsExecuteEvent(s, Launcher))
                {
                    continue;
                }

                float value = 0f;
                float.TryParse(s.Paramet2, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
                if (s.Paramet1 == string.Empty + skillID)
                {
                    per += value;
                }
            }

            return per;
        }

        /// <summary>
        /// 角色状态增加
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="type"></param>
        /// <param name="CurrentRes"></param>
        public static void RoleStatusAdd(GameObject Launcher, StatusFuncType type, CharStatusRes CurrentRes)
        {
            if (null == Launcher)
            {
                return;
            }
            int count = 0;
            int statusID = 0;
            int roleStatusID = 0;

            IMRole role = Launcher.GetComponent<CharInstanceModel>().RoleStatus;

            // Reads events from the given status rather than from the character's current event
            // list, and stops if that status lacks the requested function type.
            if (!CurrentRes.statusFuncEventList.ContainsKey(type))
            {
                return;
            }
            List<EStatusFuncEvent> sfEvents = CurrentRes.statusFuncEventList[type];
            if (sfEvents.Count > 0)
            {
                // Only the first event matters. Its owner is the status that records the extra
                // status ID, and Paramet1, parsed with int.Parse, is the stacking status to add.
                roleStatusID = sfEvents[0].OwnerID;
                statusID = int.Parse(sfEvents[0].Paramet1);
                if (type == StatusFuncType.AchievementTrigger)
                {
                    // Stacks count finished achievements beyond the first 20, floored at 0, so 27
                    // finished gives 7 stacks.
                    count = AchievementManager.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count - 20;
                    if (count < 0)
                    {
                        count = 0;
                    }
                    role.AchievementCount = count;
                }
                else if (type == StatusFuncType.CharIllustrationTrigger)
                {
                    // Every 4 illustrations give one stack, and the remainder is kept so
                    // RoleStatusTrigger can keep counting toward the next; 10 illustrations give 2
                    // stacks with 2 left over.
                    count = AchievementManager.Instance.AchievementData.IllustratedList.Count / 4;
                    role.CharIllustrationAddCount = count;
                    role.CharIllustrationCount = AchievementManager.Instance.AchievementData.IllustratedList.Count % 4;
                }
                else if (type == StatusFuncType.LevelUpTrigger)
                {
                    // One stack per two levels, rounded down by integer division, so level 9 gives
                    // 4.
                    count = role.Level / 2;
                    role.LevelUpCount = count;
                }
                else if (type == StatusFuncType.MaterialTrigger)
                {
                    count = AchievementManager.Instance.AchievementData.PickPropsList.Count;
                    role.MaterialAddCount = count;
                }
            }

            // Nothing is added when the computed count is 0, so a role below the first threshold
            // gets no status.
            if (statusID > 0 && count > 0)
            {
                // When the stacking status is absent, count stacks are added one at a time and the
                // owning status records the new ID in m_ExtrasStatusID.
                CharStatusRes sRes = GetStatus(Launcher, statusID);
                if (null == sRes)
                {
                    for (; count > 0;count--)
                    {
                        Status.AddStatusToChar(Launcher, Launcher, statusID);
                    }

                    if (roleStatusID > 0)
                    {
                        sRes = GetStatus(Launcher, roleStatusID);
                        sRes.m_ExtrasStatusID = statusID;
                    }
                    return;
                }

                // When it already exists, only the shortfall against its current stacks is added,
                // and stacks are never removed when count is lower. Count 5 over 3 stacks adds 2,
                // and count 2 over 3 adds none.
                int missingStacks = count - sRes.m_AddBufferCount;
                if (missingStacks > 0)
                {
                    for (; missingStacks > 0; missingStacks--)
                    {
                        Status.AddStatusToChar(Launcher, Launcher, statusID);
                    }
                }
            }
        }

        /// <summary>
        /// 角色状态触发
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="type"></param>
        /// <param name="isTrigger"></param>
        public static void RoleStatusTrigger(GameObject Launcher, StatusFuncType type, bool isTrigger = true)
        {
            if (null == Launcher)
            {
                return;
            }
            int count = 0;
            int statusID = 0;
            int roleStatusID = 0;

            IMRole role = Launcher.GetComponent<CharInstanceModel>().RoleStatus;

            // Unlike RoleStatusAdd, this reads the character's current events and updates the role
            // counters step by step. With isTrigger false it only reapplies the counts already
            // stored on the role.
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(type, Launcher);
            if (sfEvents.Count > 0)
            {
                roleStatusID = sfEvents[0].OwnerID;
                statusID = int.Parse(sfEvents[0].Paramet1);
                if (type == StatusFuncType.AchievementTrigger)
                {
                    if (isTrigger)
                    {
                        // Each trigger adds one stack only while more than 20 achievements are
                        // finished, building on the value RoleStatusAdd stored.
                        if (AchievementManager.Instance.AchievementData.AchievementList.Where(c => c.IsFinished).ToList().Count > 20)
                        {
                            role.AchievementCount++;
                        }
                    }
                    count = role.AchievementCount;
                }
                else if (type == StatusFuncType.CharIllustrationTrigger)
                {
                    if (isTrigger)
                    {
                        // The remainder counts up to 4 and then rolls into one more stack: with a
                        // remainder of 3, the next trigger leaves a remainder of 0 and adds a
                        // stack.
                        role.CharIllustrationCount++;
                        if (role.CharIllustrationCount == 4)
                        {
                            role.CharIllustrationCount = 0;
                            role.CharIllustrationAddCount++;
                        }
                    }
                    count = role.CharIllustrationAddCount;
             }
                else if (type == StatusFuncType.LevelUpTrigger)
                {
                    if (isTrigger)
                    {
                        // Level stacks are recomputed from the level rather than incremented, so
                        // they stay at Level / 2 however often this runs.
                        role.LevelUpCount = role.Level / 2;
                    }
                    count = role.LevelUpCount;
                }
				else if (type == StatusFuncType.MaterialTrigger)
				{
					if (isTrigger)
					{
                        // Material stacks are recomputed from the pick list and stored on the
                        // role; count is then read back from that stored value just below.
                        count = AchievementManager.Instance.AchievementData.PickPropsList.Count;
						role.MaterialAddCount = count;
					}
                    count = role.MaterialAddCount;
				}
            }

            // From here the stacking logic matches RoleStatusAdd: add all stacks if the status is
            // missing, otherwise top up to count.
            if (statusID > 0 && count > 0)
            {
                CharStatusRes sRes = GetStatus(Launcher, statusID);
                if (null == sRes)
                {
                    for (; count > 0; count--)
                    {
                        Status.AddStatusToChar(Launcher, Launcher, statusID);
                    }

                    if (roleStatusID > 0)
                    {
                        sRes = GetStatus(Launcher, roleStatusID);
                        sRes.m_ExtrasStatusID = statusID;
                    }
                    return;
                }

                int missingStacks = count - sRes.m_AddBufferCount;
                if (missingStacks > 0)
                {
                    for (; missingStacks > 0; missingStacks--)
                    {
                        Status.AddStatusToChar(Launcher, Launcher, statusID);
                    }
                }
            }
        }

        /// <summary>
        /// 触发额外的变身消耗
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="energyCost"></param>
        /// <param name="isTransform"></param>
        /// <param name="cost"></param>
        public static void TriggerMoreEnergyConsume(GameObject Launcher, int energyCost, bool isTransform, int cost)
        {
            List<EStatusFuncEvent> sfEvents = GetCurrentStatusFuncEventList(StatusFuncType.MoreEnergyConsumeTrigger, Launcher);
            foreach (EStatusFuncEvent sfEvent in sfEvents)
            {
                if (!IsExecuteEvent(sfEvent, Launcher))
                {
                    continue;
                }
                int consumeValue = 0;
                // Paramet1 is the energy threshold, and it is 0 if malformed.
                int.TryParse(sfEvent.Paramet1, out consumeValue);
                // During a transform, a cost above the threshold skips the event; otherwise an
                // energyCost at or above the threshold fires the owning status's StatusTrigger.
                // With threshold 50 and energyCost 60, a non-transform call fires, and a transform
                // with cost 70 does not.
                if (isTransform && cost > consumeValue)
                {
                    continue;
                }
                if (energyCost >= consumeValue )
                {
                    Status.ExcuteStatusEvent(ModelType.StatusTrigger, sfEvent.OwnerID, Launcher);
                }
            }
        }
    }
}
