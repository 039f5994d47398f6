/*
 * Keeps a character's timed statuses (buffs and debuffs) in step each frame and answers queries
 * about them. UpdateStatusTime walks the CharStatusRes list on the character's CharInstanceModel,
 * counting down timers, firing loop and trigger events, and queuing entries whose time has run
 * out. Only after that walk does it remove the queued entries, fire their end events and
 * recalculate fight attributes. The Clear methods never delete entries themselves; they set
 * m_CurLastTime to 0 so the next UpdateStatusTime pass removes them. GetBufferScale and
 * GetBufferAdd fold every status's contribution into one result, each gated by a random success
 * roll.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.Model.Entity;
using Assets.Scripts.Controller;

using Assets.Scripts.Model.InstanceModel;
using Newtonsoft.Json;
namespace Assets.Scripts.Model.Logic
{
    public partial class Status
    {
        //状态启动处理函数
        public static void ExecutePeriodicityStatus(GameObject Receiver)
        {
        }

        //刷新状态时间
        public static void UpdateStatusTime(GameObject Receiver, CharInstanceModel cmodel, Boolean IsCheckStop = true)
        {
            // With IsCheckStop left at its default of true, nothing ticks while the game is
            // stopped; passing false forces a tick anyway.
            if (IsCheckStop && LGame.IsStop)
            {
                return;
            }

            // An empty status list leaves only one thing to do: re-apply passive-skill statuses
            // from equipment. This is skipped for objects that carry a ReplisomeObj component.
            if (cmodel.m_CharStatusResList.Count == 0)
            {
                //加载装备，穿装备后，获得被动技能时刷新角色属性 
                if (cmodel.RoleStatus.PassiveSkillsList.Count > 0 && Receiver.GetComponent<ReplisomeObj>() == null)
                {
                    //状态加载装备角色属性
                    UpdateCharStatusForEquipment(Receiver, cmodel);
                }
                return;
            }

            // Set only when an entry is actually removed, so the costly attribute recalculation
            // runs at most once per call and only after a real change.
            Boolean bUpdateChange = false;

            // deltTime is not reset inside the loop. Once an active TimeStop entry is met, that
            // entry and every later one in the list tick by unscaled time, while earlier entries
            // already used scaled time.
            float deltTime = Time.deltaTime;
            // Expired entries are collected here and removed after the loop, so the list is not
            // changed while it is being walked by index.
            List<CharStatusRes> removeCRes = null;

            for (int i = 0; i < cmodel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = cmodel.m_CharStatusResList[i];

                if (IsHaveCurStatusFunc(StatusFuncType.TimeStop, cRes))
                {
                    deltTime = Time.unscaledDeltaTime;
                }

                ECharStatusModel cModel = cRes.GetModel();
                // Only non-passive statuses lose time here. A count-based status (LastCount > 0)
                // keeps its time unless IsCountDown is set, so it lasts until its count is used
                // up.
                if (cRes.PassiveSkillID == 0)
                {
                    if (cModel == null || (cModel != null && cModel.LastCount == 0 || (cModel.LastCount > 0 && cModel.IsCountDown)))
                    {
                        // A Sleep status stops counting down while the character's m_StopSleepTime
                        // flag is set; any other status keeps counting.
                        if (!Receiver.GetComponent<CharCtr>().GetCharStateParams().m_StopSleepTime || !IsHaveCurStatusFunc(StatusFuncType.Sleep, cRes))
                        {
                            cRes.m_CurLastTime -= deltTime;
                            // Timers are clamped at -1 so they stop falling below that; any value
                            // <= 0 means expired.
                            cRes.m_CurLastTime = Mathf.Max(-1f, cRes.m_CurLastTime);

                            //buff触发器循环的冷却剩余时间倒计时
                            cRes.m_CurrentAddStatusCoolingTime -= deltTime;
                            cRes.m_CurrentAddStatusCoolingTime = Mathf.Max(-1f, cRes.m_CurrentAddStatusCoolingTime);
                        }
                    }
                }

                if (cModel != null)
                {
                    //关联隐身状态
                    if (cModel.isRelatedHideStaus)
                    {
                        // The remaining time is copied from the last Hide entry in the list that
                        // still has time left. If no Hide entry has time left, this status gets 0
                        // and expires this frame.
                        float time = 0f;
                        List<CharStatusRes> hidehRes = GetCharStatusInfo(StatusFuncType.Hide, Receiver);
                        for (int x = 0; x < hidehRes.Count; x++)
                        {
                            if (hidehRes[x].m_CurLastTime > 0f) time = hidehRes[x].m_CurLastTime;
                        }
                        cRes.m_CurLastTime = time;
                    }

                    //关联状态倒计时
                    if (cModel.RelatedTimeStatusID > 0)
                    {
                        // A linked status mirrors the remaining time of status
                        // RelatedTimeStatusID. If that status is gone, this one is set to 0 and
                        // ends with it.
                        CharStatusRes timeRes = GetStatus(Receiver, cModel.RelatedTimeStatusID);
                        if (timeRes != null)
                        {
                            cRes.m_CurLastTime = timeRes.m_CurLastTime;
                        }
                        else
                        {
                            cRes.m_CurLastTime = 0f;
                        }
                    }

                    //Buff次数增减冷却控制
                    if (cModel.CountCoolingTime > 0f)
                    {
                        // Refills charges after a cooldown. TriggerCurrentStatusFunc starts
                        // m_CountCoolingTime when m_CurLastCount reaches 0. Once the cooldown
                        // passes 0 with the count still at or below 0, the count is reset to the
                        // model's LastCount, e.g. back to 3.
                        cRes.m_CountCoolingTime -= deltTime;
                        cRes.m_CountCoolingTime = Mathf.Max(-1f, cRes.m_CountCoolingTime);

                        if (cRes.m_CountCoolingTime <= 0f && cRes.m_CurLastCount <= 0)
                        {
                            cRes.m_CurLastCount = cModel.LastCount;
                        }
                    }

                    //Buff次数为0的Buff
                    if (cModel.LastCount > 0 && cRes.m_CurLastCount == 0 && cModel.CountCoolingTime == 0f)
                    {
                        // A count-based status with no refill cooldown ends as soon as its charges
                        // are spent.
                        cRes.m_CurLastTime = 0f;
                    }

                    //状态行为 - 状态触发事件
                    if (cRes.m_isTrigger)
                    {
                        //保证永久状态触发器保持触发状态0.1秒后移除，即不间断触发。
                        if (cRes.m_CurLastTime <= 0f && !cModel.isRelatedHideStaus && cModel.RelatedTimeStatusID == 0)
                        {
                            // A triggered status with no time left is kept alive at 0.1 s while
                            // m_isTrigger holds. Once TriggerValidTime drops below 0, m_isTrigger
                            // is cleared and the status can expire. Statuses linked to Hide or to
                            // another status keep their mirrored time instead.
                            cRes.m_CurLastTime = 0.1f;
                        }

                        //状态行为优化/status_change_optimize
                        cRes.TriggerValidTime -= deltTime;
                        cRes.TriggerValidTime = Mathf.Max(-1f, cRes.TriggerValidTime);
                        if (cRes.TriggerValidTime < 0f)
                        {
                            cRes.m_isTrigger = false;
                        }
                    }

                    // TriggerDelayTime and the loop timer tick every frame, including frames where
                    // the main duration was paused above.
                    cRes.TriggerDelayTime -= deltTime;
                    cRes.TriggerDelayTime = Mathf.Max(-1f, cRes.TriggerDelayTime);

                    // When the loop timer runs out and the model has a positive loop period
                    // deltTime, the timer restarts at that period and one loop event fires. No
                    // loop event fires while LGame.InStory is set.
                    cRes.m_loopDeltTime -= deltTime;
                    cRes.m_loopDeltTime = Mathf.Max(-1f, cRes.m_loopDeltTime);

                    //状态行为 - 循环状态相关事件
                    if (cRes.m_loopDeltTime <= 0f && cModel.deltTime > 0f)
                    {
                        //在这里重新赋值，循环计时生效。
                        cRes.m_loopDeltTime = cModel.deltTime;

                        //不是剧情状态
                        if (!LGame.InStory)
                        {
                            //神经毒状态
                            if (IsHaveCurStatusFunc(StatusFuncType.NervePoison, cRes))
                            {
                                // Nerve poison damage per loop is LifeLimit * 0.02 * (200 /
                                // max(Tolerance, 50)) * 0.05, times the stack count. Example:
                                // LifeLimit 1000, Tolerance 100 gives 1000*0.02*2*0.05 = 2 HP per
                                // stack. Tolerance at or below 50 gives the largest factor, 4.
                                int ReduceHp = (int)(cmodel.RoleStatus.FightAttribute.LifeLimit * 0.02f * (200 / Mathf.Max(cmodel.RoleStatus.FightAttribute.Tolerance, 50)) * 0.05f);
                                ReduceHp = ReduceHp * cRes.m_AddBufferCount;
                                cmodel.RoleStatus.AddCurHP(-ReduceHp);
                                // Shows the HP change on the receiver. The last argument is true
                                // only for objects tagged Player.
                                SkillEventsAct.HpFace(1, Receiver.transform.position, -ReduceHp, Receiver.tag == "Player" ? true : false);
                            }
                            else if (IsHaveCurStatusFunc(StatusFuncType.ReplisomeTriggerEvent, cRes))
                            {
                                // Replisome loop events run once on each object returned for this
                                // status, always with layer 1.
                                var replisomeObjs = GetTriggerReplisomeEventObjs(Receiver,cRes);
                                for (int j = 0; j < replisomeObjs.Count; j++)
                                {
                                    ExcuteStatusEvent(ModelType.StatusLoopEvent, cModel.ID, replisomeObjs[j], 1);
                                }
                            }
                            else
                            {
                                // Tries layers from min(stack count, MaxTriggerLayer) down to 1
                                // and stops at the first layer whose event returns true. Example:
                                // 5 stacks with MaxTriggerLayer 3 tries layers 3, 2, 1.
                                int executeIndex = cRes.m_AddBufferCount;
                                if (executeIndex >= cRes.MaxTriggerLayer)
                                {
                                    executeIndex = cRes.MaxTriggerLayer;
                                }
                                for (; executeIndex > 0; executeIndex--)
                                {
                                    Boolean isTimeReduce = ExcuteStatusEvent(ModelType.StatusLoopEvent, cModel.ID, Receiver, executeIndex);
                                    if (isTimeReduce)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // At expiry, a derate status with more than one stack loses one stack, gets its
                // full LastTime back and has its attributes recalculated. Example: 3 stacks become
                // 2 and the timer restarts. Only the last stack is actually removed.
                if (cRes.m_CurLastTime <= 0f)
                {
                    if (cRes.m_IsDerateStatus && cRes.m_AddBufferCount > 1)
                    {
                        cRes.m_AddBufferCount = cRes.m_AddBufferCount - 1;
                        cRes.m_CurLastTime = cRes.GetModel().LastTime;
                        UpdateStatusEffect(Receiver, cRes);
                        cmodel.RoleStatus.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(cmodel.RoleStatus, cmodel);
                    }
                    else
                    {
                        if (removeCRes == null)
                        {
                            removeCRes = new List<CharStatusRes>();
                        }

                        //当前状态函数出现状态,移除Buffer触发关联状态
                        if (cRes.m_ExtrasStatusID > 0)
                        {
                            // A linked extra status is queued for removal along with this one, if
                            // it is still present.
                            CharStatusRes extrasCRes = GetStatus(Receiver, cRes.m_ExtrasStatusID);
                            if (extrasCRes != null)
                            {
                                removeCRes.Add(extrasCRes);
                            }
                        }

                        //状态行为
                        if (IsHaveCurStatusFuncInEnd(StatusFuncType.LevelUpTrigger, cRes))
                        {
                            // These checks use the InEnd variant, which ignores remaining time,
                            // because m_CurLastTime is already <= 0 here. The ending counter
                            // statuses then reset the tallies they kept on RoleStatus.
                            cmodel.RoleStatus.LevelUpCount = 0;
                        }
                        if (IsHaveCurStatusFuncInEnd(StatusFuncType.AchievementTrigger, cRes))
                        {
                            cmodel.RoleStatus.AchievementCount = 0;
                        }
                        if (IsHaveCurStatusFuncInEnd(StatusFuncType.CharIllustrationTrigger, cRes))
                        {
                            cmodel.RoleStatus.CharIllustrationAddCount = 0;
                            cmodel.RoleStatus.CharIllustrationCount = 0;
                        }
                        if (IsHaveCurStatusFuncInEnd(StatusFuncType.StatisticsKillCharByCamp, cRes))
                        {
                            cmodel.RoleStatus.KilledCharCount = 0;
                            cmodel.RoleStatus.KilledCharCampList.Clear();
                        }
                        if (IsHaveCurStatusFuncInEnd(StatusFuncType.MaterialTrigger, cRes))
                        {
                            cmodel.RoleStatus.MaterialAddCount = 0;
                        }

                        // Queued last, after any extra status it carries.
                        removeCRes.Add(cRes);
                    }
                }
            }

            // The Contains check skips an entry queued twice, e.g. an extra status that also
            // expired this frame, or one already removed earlier in this pass.
            if (removeCRes != null)
            {
                for (int i = 0; i < removeCRes.Count; i++)
                {
                    if (cmodel.m_CharStatusResList.Contains(removeCRes[i]))
                    {
                        CharStatusRes removeRes = removeCRes[i];
                        cmodel.m_CharStatusResList.Remove(removeRes);
                        if (!string.IsNullOrEmpty(removeRes.m_TransformID))
                        {
                            // Drops any transform info the status registered, keyed by
                            // m_TransformID.
                            cmodel.RemoveTransformInfo(removeRes.m_TransformID);
                        }
                        RemoveEnableSkill(Receiver, removeRes);
                        // Removes the visual effect before the end event fires.
                        // ComparePositionEffectPriority later re-ranks whatever effects remain.
                        Receiver.GetComponent<CharCtr>().RemoveStatusEffect(removeRes.MoldeID);
                        bUpdateChange = true;

                        CharSkillCtr skillCtr = Receiver.GetComponent<CharSkillCtr>();
                        // Only the first skill cast whose emphasis came from the removed status
                        // has its emphasis cleared.
                        IMRoleSkillCast skillCast = skillCtr.SkillCastList.FirstOrDefault(s => s.LastEmphasisStatusID == removeRes.MoldeID);
                        if (skillCast != null)
                        {
                            skillCast.EmphasisID = 0;
                            skillCast.LastEmphasisStatusID = 0;
                        }

                        // The end event is fired with layer 0, after the entry has left the list.
                        ExcuteStatusEvent(ModelType.StatusEnd, removeRes.MoldeID, Receiver, 0);
                    }
                }
            }

            if (bUpdateChange)
            {
                // Effect priority and fight attributes are rebuilt once, after all removals.
                ComparePositionEffectPriority(Receiver);
                cmodel.RoleStatus.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(cmodel.RoleStatus, cmodel);
            }

            //状态行为部分动态更新/state_actiona_dynamic_update
            if (IsHaveCurrentStatusFunc(StatusFuncType.SelfSkillEmphasis, cmodel))
            {
                // Each frame where an active status carries SelfSkillEmphasis, every such event
                // from all statuses is reapplied, expired ones included, since the event list does
                // not check remaining time.
                var skillEmpList = GetCurrentStatusFuncEventList(StatusFuncType.SelfSkillEmphasis, Receiver);
                for (int j = 0; j < skillEmpList.Count; j++)
                {
                    SelfSkillEmphasis(skillEmpList[j], Receiver);
                }
            }
        }

        //状态，根据装备刷新角色属性
        public static void UpdateCharStatusForEquipment(GameObject Receiver, CharInstanceModel cmodel)
        {
            // Brings the passive-skill statuses in line with how often each skill appears in
            // PassiveSkillsList. Example: skill 7 listed once but held by two entries with the
            // same MoldeID gives passiveCount 1 < charResCount 2. That pair is recorded once, its
            // statuses are cleared, and it is re-added once.
            List<int> PassiveSkillsList = cmodel.RoleStatus.PassiveSkillsList;
            List<int> addCharEffCountList = null;
            List<CharStatusRes> charStatusList = null;
            for (int i = 0; i < cmodel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = cmodel.m_CharStatusResList[i];
                if (cRes.PassiveSkillID > 0)
                {
                    int passiveCount = PassiveSkillsList.Count(c => c == cRes.PassiveSkillID);
                    int charResCount = cmodel.m_CharStatusResList.Count(s => s.MoldeID == cRes.MoldeID && s.PassiveSkillID == cRes.PassiveSkillID);

                    if (passiveCount < charResCount)
                    {
                        if (charStatusList == null) charStatusList = new List<CharStatusRes>();
                        // Records only one entry per (MoldeID, PassiveSkillID) pair.
                        // addCharEffCountList and charStatusList stay index-aligned.
                        if (charStatusList.FirstOrDefault(s => s.MoldeID == cRes.MoldeID && s.PassiveSkillID == cRes.PassiveSkillID) == null)
                        {
                            if (addCharEffCountList == null) addCharEffCountList = new List<int>();
                            addCharEffCountList.Add(passiveCount);
                            charStatusList.Add(cRes);
                        }
                    }
                }
            }

            if (addCharEffCountList != null)
            {
                if (addCharEffCountList.Count > 0)
                {
                    //Make sensure other passive skill role attribute have been removed
                    List<int> removeList = charStatusList.Select(s => s.PassiveSkillID).ToList();
                    // This only zeroes the time of every status tied to these skills; the entries
                    // leave the list on the next UpdateStatusTime pass.
                    ClearCharStatusAboutPassiveSkill(Receiver, removeList);
                }

                for (int i = 0; i < addCharEffCountList.Count; i++)
                {
                    int addCount = addCharEffCountList[i];
                    // Re-adds the skill as many times as it appears in PassiveSkillsList. A count
                    // of 0 re-adds nothing.
                    for (int j = 0; j < addCount; j++)
                    {
                        AddStatusForPassiveSkill(Receiver, charStatusList[i].PassiveSkillID);
                    }
                }
            }

            //Buffer数量为0时，添加被动技能
            List<CharStatusRes> AddPassiveSkillCRes = cmodel.m_CharStatusResList.Where(s => s.PassiveSkillID > 0 && s.m_CurLastTime > 0).ToList();
            // If no passive status has time left, every listed passive skill is added again, once
            // per list entry, so duplicates are added more than once.
            if (AddPassiveSkillCRes.Count == 0)
            {
                for (int j = 0; j < PassiveSkillsList.Count; j++)
                {
                    AddStatusForPassiveSkill(Receiver, PassiveSkillsList[j]);
                }
            }
        }

        /// <summary>
        /// 触发增加Buff次数事件
        /// </summary>
        public static void TriggerLayerEvent(GameObject Recevier, CharStatusRes cRes)
        {
            // Works like the loop-event layering. LastTriggerLayer keeps the layer whose
            // StatusTrigger event returned true, or ends at 0 if none did.
            cRes.LastTriggerLayer = cRes.m_AddBufferCount;
            if (cRes.LastTriggerLayer >= cRes.MaxTriggerLayer)
            {
                cRes.LastTriggerLayer = cRes.MaxTriggerLayer;
            }

            while (cRes.LastTriggerLayer > 0)
            {
                Boolean isTimeReduce = ExcuteStatusEvent(ModelType.StatusTrigger, cRes.MoldeID, Recevier, cRes.LastTriggerLayer);
                if (isTimeReduce)
                {
                    break;
                }
                cRes.LastTriggerLayer--;
            }
        }

        /// <summary>
        /// 查询角色是拥有状态函数类型
        /// </summary>
        public static Boolean IsHaveCurrentStatusFunc(StatusFuncType type, CharInstanceModel cmodel)
        {
            // True if any status has this function type and still has time left, because
            // IsHaveCurStatusFunc requires m_CurLastTime > 0.
            Boolean isHave = false;
            for (int i = 0; i < cmodel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = cmodel.m_CharStatusResList[i];
                isHave = IsHaveCurStatusFunc(type, cRes);
                if (isHave) break;
            }

            return isHave;
        }

        public static Boolean IsHaveStatus(int statusid, CharInstanceModel cmodel)
        {
            // Matches by MoldeID only and ignores remaining time, so an expired entry not yet
            // removed still counts.
            Boolean isHave = false;
            for (int i = 0; i < cmodel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = cmodel.m_CharStatusResList[i];
                isHave = cRes.MoldeID == statusid;
                if (isHave) break;
            }

            return isHave;
        }

        /// <summary>
        /// 检测状态函数类型，并触发状态函数
        /// </summary>
        public static int TriggerCurrentStatusFunc(StatusFuncType type, GameObject Launcher, GameObject Receiver, int damage)
        {
            // Acts as a damage shield and expects damage to be negative. Example: 30 charges
            // against -20 leave 10 charges and damage 0. 10 charges against -25 leave damage -15,
            // charges 0, and the refill cooldown starts.
            if (!IsJudgeForward(type, Receiver, Launcher))
            {
                return damage;
            }

            CharInstanceModel cmodel = Receiver.GetComponent<CharInstanceModel>();
            if (cmodel == null)
            {
                Debug.Log("Find CharInstanceModel faild in gameobject: " + Receiver.name);
                return damage;
            }

            for (int i = 0; i < cmodel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = cmodel.m_CharStatusResList[i];
                // Remaining time is not checked here. Any entry in the list that is off cooldown
                // with charges left can absorb damage, and each status absorbs from at most one
                // matching event.
                if (cRes.statusFuncEventList == null || !cRes.statusFuncEventList.ContainsKey(type))
                {
                    continue;
                }
                var statusFuncList = cRes.statusFuncEventList[type];
                for (int j = 0; j < statusFuncList.Count; j++)
                {
                    EStatusFuncEvent evt = statusFuncList[j];
                    if (evt.EventName == type)
                    {
                        if (cRes.m_CountCoolingTime <= 0f && cRes.m_CurLastCount > 0)
                        {
                            //伤害抵消
                            if (cRes.m_CurLastCount >= Mathf.Abs(damage))
                            {
                                cRes.m_CurLastCount = cRes.m_CurLastCount + damage;
                                damage = 0;
                            }
                            else
                            {
                                damage = damage + cRes.m_CurLastCount;
                                cRes.m_CurLastCount = 0;
                            }

                            if (cRes.m_CurLastCount == 0)
                            {
                                // When the shield breaks and Paramet1 is set, the launcher's
                                // current skill is ended and the receiver runs the action named by
                                // Paramet1.
                                cRes.m_CountCoolingTime = cRes.GetModel().CountCoolingTime;
                                //触发动作
                                if (!string.IsNullOrEmpty(evt.Paramet1))
                                {
                                    Launcher.GetComponent<CharSkillCtr>().OnSkillEnds();
                                    LCharSkillExecutor.Executor(Receiver.GetComponent<CharActionCallBacks>(),Receiver.GetComponent<CharCtr>().m_RoleName, evt.Paramet1);
                                }
                            }
                            break;
                        }
                    }
                }
            }
            return damage;
        }

        /// <summary>
        /// Requires remaining time above 0, so it reports only statuses that are live.
        /// </summary>
        public static Boolean IsHaveCurStatusFunc(StatusFuncType type, CharStatusRes cRes)
        {
            Boolean isHave = false;
            if (cRes.statusFuncEventList != null && cRes.m_CurLastTime > 0 && cRes.statusFuncEventList.Count > 0 && cRes.statusFuncEventList.ContainsKey(type))
            {
                isHave = true;
            }
            return isHave;
        }

        /// <summary>
        /// Ignores remaining time, so it still matches statuses that have just expired.
        /// </summary>
        public static Boolean IsHaveCurStatusFuncInEnd(StatusFuncType type, CharStatusRes cRes)
        {
            Boolean isHave = false;
            if (cRes.statusFuncEventList != null && cRes.statusFuncEventList.Count > 0 && cRes.statusFuncEventList.ContainsKey(type))
            {
                isHave = true;
            }
            return isHave;
        }

        /// <summary>
        /// 获得状态属性调整倍数
        /// </summary>
        public static EStatusAttributeScale GetBufferScale(IMRole attackerIMRole,CharInstanceModel charInstanceModel,int skillID = 0)
        {
            // Returns a default scale when no GameObject with the attacker's name exists.
            EStatusAttributeScale AttrScaleResult = new EStatusAttributeScale();
            GameObject attackerGO = GameObject.Find(attackerIMRole.Name);
            if (attackerGO == null)
            {
                return AttrScaleResult;
            }
            for (int i = 0; i < charInstanceModel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = charInstanceModel.m_CharStatusResList[i];
                if (cRes.StatusScale == null)
                {
                    continue;
                }

                //判断动画CD计数，然后叠加BUFF
                if (cRes.StatusScale.SkillID > 0)
                {
                    // A status gated by SkillID applies only after that skill's CastCount reaches
                    // SkillCastCount and the current skillID is one of the '#'-separated
                    // NextSkillID entries. Example: NextSkillID "101#102" with skillID 102 resets
                    // CastCount to 0 and applies the scale.
                    IMRoleSkillCast skillCast = charInstanceModel.RoleStatus.SkillCastList.FirstOrDefault(s => s.SkillID == cRes.StatusScale.SkillID);
                    if (skillCast.CastCount >= cRes.StatusScale.SkillCastCount)
                    {
                        string[] atkIds = cRes.StatusScale.NextSkillID.Split('#');
                        if (atkIds.Contains(string.Empty + skillID))
                        {
                            skillCast.CastCount = 0;
                            AttrScaleResult = AddBufferScale(cRes.PassiveSkillID, cRes.SuccessScale, cRes.m_AddBufferCount, AttrScaleResult, cRes.StatusScale);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(cRes.StatusScale.NextSkillID) && cRes.StatusScale.NextSkillID.Contains(string.Empty + skillID))
                {
                    // Both remaining branches apply the scale the same way. A status without
                    // SkillID therefore contributes whether or not skillID matches; only the
                    // SkillID gate above can withhold it.
                    AttrScaleResult = AddBufferScale(cRes.PassiveSkillID, cRes.SuccessScale, cRes.m_AddBufferCount, AttrScaleResult,cRes.StatusScale);
                }
                else
                {
                    AttrScaleResult = AddBufferScale(cRes.PassiveSkillID, cRes.SuccessScale, cRes.m_AddBufferCount, AttrScaleResult, cRes.StatusScale);
                }
            }
            
            return AttrScaleResult;
        }

        private static EStatusAttributeScale AddBufferScale(int passiveSkill, int percent, int addCount, EStatusAttributeScale AttrScaleResult, EStatusAttributeScale addScale)
        {
            // The roll is 0 to 99 and passes when it is <= percent. Example: percent 50 passes on
            // rolls 0 to 50, i.e. 51 of 100.
            int tempSuccess = UnityEngine.Random.Range(0, 100);
            if (tempSuccess <= percent)
            {
                // Non-passive scales are summed, scaled by stack count through Add(addCount).
                // Passive-skill scales are combined with Max, so the strongest one wins instead.
                if (passiveSkill == 0)
                {
                    AttrScaleResult = AttrScaleResult + addScale.Add(addCount);
                }
                else
                {
                    AttrScaleResult = EStatusAttributeScale.Max(addScale, AttrScaleResult);
                }
            }

            return AttrScaleResult;
        }

        /// <summary>
        /// 获得状态属性加成
        /// </summary>
        public static EFightRoleAttribute GetBufferAdd(IMRole attackerIMRole, CharInstanceModel charInstanceModel,int skillID = 0)
        {
            // Returns an empty attribute set when the attacker's GameObject is not found by name.
            EFightRoleAttribute fightAttrResult = new EFightRoleAttribute();
            GameObject attackerGO = GameObject.Find(attackerIMRole.Name);
            if (attackerGO == null)
            {
                return fightAttrResult;
            }
            for (int i = 0; i < charInstanceModel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = charInstanceModel.m_CharStatusResList[i];
                if (cRes.FightAttribute == null)
                {
                    continue;
                }
                else if (IsHaveCurStatusFunc(StatusFuncType.SwordCharge, cRes))
                {
                    // A SwordCharge status adds nothing when no skillID is given. With a skillID
                    // whose cast has CommandID 1, it spends one charge and adds its attributes.
                    // With any other command it falls through and adds them without spending a
                    // charge.
                    if (skillID == 0)
                    {
                        continue;
                    }
                    else
                    {
                        //此状态作用为拔刀/sword_charge_state
                        int commandKind = 1;
                        IMRoleSkillCast skillCast = charInstanceModel.RoleStatus.SkillCastList.FirstOrDefault(s => s.SkillID == skillID);
                        if (skillCast.CommandID == commandKind)
                        {
                            cRes.m_CurLastCount--;
                            fightAttrResult = AddBufferFightAttribute(charInstanceModel, cRes.SuccessScale, cRes.m_AddBufferCount, fightAttrResult, cRes.FightAttribute);
                            continue;
                        }
                    }
                }

                fightAttrResult = AddBufferFightAttribute(charInstanceModel, cRes.SuccessScale, cRes.m_AddBufferCount, fightAttrResult, cRes.FightAttribute);
            }

            return fightAttrResult;
        }

        private static EFightRoleAttribute AddBufferFightAttribute(CharInstanceModel charInstanceModel,int percent, int addCount, EFightRoleAttribute fightAttrResult, EStatusFightAttribute addFight)
        {
            // Uses the same 0 to 99 roll as AddBufferScale. The attributes are also withheld while
            // a required PreStatus is missing from the character.
            int tempSuccess = UnityEngine.Random.Range(0, 100);
            if (tempSuccess <= percent)
            {
                if (addFight.PreStatus == StatusFuncType.None || (addFight.PreStatus != StatusFuncType.None && charInstanceModel.IsHaveCurrentStatus(addFight.PreStatus)))
                {
                    fightAttrResult = fightAttrResult + addFight.ConvertToEntity(addCount);
                }
            }

            return fightAttrResult;
        }

        public static List<EStatusFuncEvent> GetCurrentStatusFuncEventList(StatusFuncType type, GameObject Receiver)
        {
            // A part object without its own model resolves to its owning character's model through
            // CharPartCtr.CharObj. Events are gathered whatever the status's remaining time, and
            // an empty list is returned if no model is found.
            List<EStatusFuncEvent> StatusFuncList = new List<EStatusFuncEvent>();
            CharInstanceModel cmodel = Receiver.GetComponent<CharInstanceModel>();
            if (cmodel == null)
            {
                if (Receiver.GetComponent<CharPartCtr>() != null)
                {
                    cmodel = Receiver.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                }
                if (cmodel == null)
                {
                    Debug.Log("Find CharInstanceModel faild in gameobject: " + Receiver.name);
                    return StatusFuncList;
                }
            }

            for (int i = 0; i < cmodel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = cmodel.m_CharStatusResList[i];
                List<EStatusFuncEvent> statusEvents = null;
                if (cRes.statusFuncEventList != null && cRes.statusFuncEventList.ContainsKey(type))
                {
                    statusEvents = cRes.statusFuncEventList[type];
                    if (statusEvents.Count > 0)
                    {
                        StatusFuncList.AddRange(statusEvents);
                    }
                }
            }
            return StatusFuncList;
        }

        public static void ClearCurrentStatusFuncEventList(StatusFuncType type, GameObject Receiver)
        {
            // Zeroes the time of each matching status so the next UpdateStatusTime pass removes
            // it. A passive-skill status also has its skill removed through
            // LPlayerStatus.RemovePassiveSkills.
            CharInstanceModel cmodel = Receiver.GetComponent<CharInstanceModel>();
            if (cmodel == null)
            {
                if (Receiver.GetComponent<CharPartCtr>() != null)
                {
                    cmodel = Receiver.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                }
                if (cmodel == null)
                {
                    Debug.Log("Find CharInstanceModel faild in gameobject: " + Receiver.name);
                    return;
                }
            }
            if (cmodel.IsHaveCurrentStatus(type))
            {
                List<CharStatusRes> ListClear = GetCharStatusInfo(type, Receiver);
                for (int i = 0; i < ListClear.Count; i++)
                {
                    CharStatusRes cRes = ListClear[i];
                    //更改效果
                    if (cRes.PassiveSkillID > 0)
                    {
                        LPlayerStatus.RemovePassiveSkills(cRes.PassiveSkillID, false);
                    }
                    cRes.m_CurLastTime = 0f;
                }

                // An NPC leaving Hide this way is marked not to fade back in.
                if (type == StatusFuncType.Hide && Receiver.tag == "NPC")
                {
                    Receiver.GetComponent<CharCtr>().GetCharStateParams().m_needFadeRecover = false;
                }

                Receiver.GetComponent<CharCtr>().UpdateStatus();
            }
        }


        /// <summary>
        /// 清除非被动技能状态
        /// </summary>
        public static void ClearCharAllStatusExceptPassiveSkill(GameObject Receiver)
        {
            // Ends every non-passive status by zeroing its time, then asks CharCtr to refresh.
            CharInstanceModel cmodel = Receiver.GetComponent<CharInstanceModel>();
            if (cmodel == null)
            {
                if (Receiver.GetComponent<CharPartCtr>() != null)
                {
                    cmodel = Receiver.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                }
                if (cmodel == null)
                {
                    Debug.Log("Find CharInstanceModel faild in gameobject: " + Receiver.name);
                    return;
                }
            }
            for (int i = 0; i < cmodel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = cmodel.m_CharStatusResList[i];
                if (cRes.PassiveSkillID == 0)
                {
                    cRes.m_CurLastTime = 0f;
                }
            }

            Receiver.GetComponent<CharCtr>().UpdateStatus();
        }

        /// <summary>
        /// 清除角色所有被动技能状态
        /// </summary>
        public static void ClearCharAllStatusAboutPassiveSkill(GameObject Receiver)
        {
            // Zeroes the time of every passive-skill status. Unlike the methods above, it does not
            // call CharCtr.UpdateStatus afterwards.
            CharInstanceModel cmodel = Receiver.GetComponent<CharInstanceModel>();
            if (cmodel == null)
            {
                if (Receiver.GetComponent<CharPartCtr>() != null)
                {
                    cmodel = Receiver.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                }
                if (cmodel == null)
                {
                    Debug.Log("Find CharInstanceModel faild in gameobject: " + Receiver.name);
                    return;
                }
            }
            for (int i = 0; i < cmodel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = cmodel.m_CharStatusResList[i];
                if (cRes.PassiveSkillID > 0)
                {
                    cRes.m_CurLastTime = 0f;
                }
            }
        }

        /// <summary>
        /// 通过被动技能清除状态
        /// </summary>
        public static void ClearCharStatusAboutPassiveSkill(GameObject Receiver, List<int> ClearPassiveSkillList)
        {
            // Used by UpdateCharStatusForEquipment before it re-adds passives. Only statuses whose
            // PassiveSkillID is in the given list are zeroed.
            CharInstanceModel cmodel = Receiver.GetComponent<CharInstanceModel>();
            if (cmodel == null)
            {
                if (Receiver.GetComponent<CharPartCtr>() != null)
                {
                    cmodel = Receiver.GetComponent<CharPartCtr>().CharObj.GetComponent<CharInstanceModel>();
                }
                if (cmodel == null)
                {
                    Debug.Log("Find CharInstanceModel faild in gameobject: " + Receiver.name);
                    return;
                }
            }
            for (int i = 0; i < cmodel.m_CharStatusResList.Count; i++)
            {
                CharStatusRes cRes = cmodel.m_CharStatusResList[i];
                if (cRes.PassiveSkillID > 0 && ClearPassiveSkillList.Contains(cRes.PassiveSkillID))
                {
                    cRes.m_CurLastTime = 0f;
                }
            }
        }
    }
}
