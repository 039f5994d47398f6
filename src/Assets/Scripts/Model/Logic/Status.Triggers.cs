/*
 * Status-trigger logic for characters: it picks which status effect objects to show, fires status
 * trigger sequences, applies skill emphasis and runs a death skill. TriggerStatus and
 * TriggerStatusByReturnValue take a StatusFuncType plus a loosely typed parameter list and hand
 * off to one handler per type. Most handlers read the character's current status events of that
 * type and roll each one through IsExecuteEvent. They then run the status trigger sequence on the
 * owner or on the other character. Several of them rearm TriggerDelayTime and decrement
 * m_CurLastCount on the shared CharStatusRes record, so firing changes state that later calls see.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    public partial class Status
    {
        #region 更改状态的效果

        /// <summary>
        /// 比较同一位置获得的比较状态。
        /// 比较优先级，优先级高的显示特效，低的不显示特效.
        /// </summary>
        /// <param name="recevier">收到该状态的角色.</param>
        private static void ComparePositionEffectPriority(GameObject recevier)
        {
            // Both components must be on the receiver; without either one the method returns and
            // nothing is shown or hidden.
            var charCtr = recevier.GetComponent<CharCtr>();
            if (charCtr == null) return;
            var model = recevier.GetComponent<CharInstanceModel>();
            if (model == null) return;
            var statusList = model.m_CharStatusResList;
            // Statuses are compared only against others that play their effect at the same
            // position type, so each group picks its own winner.
            var groupStatusLists = statusList.GroupBy(c => c.effPositionType).ToList();
            foreach (var item in groupStatusLists)
            {
                int maxPriority = item.Max(s => s.m_effectPriority); //status list中最大的优先级.
                var itemList = item.ToList();
                // BoneNode and NoPriority groups are skipped entirely, so all of their effects
                // stay as they are.
                if (itemList[0].effPositionType == EffectPlayPositionType.BoneNode || itemList[0].effPositionType == EffectPlayPositionType.NoPriority) continue;
                var maxPriorityList = item.Where(s => s.m_effectPriority == maxPriority).ToList();
                // Every status whose priority is below the group maximum has all its effect
                // objects deactivated. For example, with priorities 3, 5 and 5, the status with
                // priority 3 is hidden.
                for (int j = 0; j < itemList.Count; j++)
                {
                    if (maxPriorityList.Contains(itemList[j])) continue; 
                    //不相同优先级的状态的特效就隐藏.
                    var effectObjs = charCtr.GetStatusEffect(itemList[j].MoldeID);
                    for (int m = 0; m < effectObjs.Count; m++)
                    {
                        effectObjs[m].SetActive(false);
                    }
                }
                // effectCount counts the top-priority statuses that actually have effect objects.
                // It lets exactly one of them be shown.
                int effectCount = 0;
                for (int j = 0; j < maxPriorityList.Count; j++)
                {
                    var effectObjs = charCtr.GetStatusEffect(maxPriorityList[j].MoldeID);//优先级最高的状态的特效显示， 如果优先级相同，就其它的隐藏一个.
                    if (effectObjs.Count > 0)
                    {
                        bool active = effectCount == 0 ? true : false;
                        for (int m = 0; m < effectObjs.Count; m++)
                        {
                            effectObjs[m].SetActive(active);
                        }
                        effectCount ++;
                    }
                    // The loop stops after the first top-priority status that has effect objects,
                    // and that status is shown. Later statuses with the same top priority are not
                    // touched here and keep whatever active state they had.
                    if (effectCount == 1) break;
                }
            }
        }

        /// <summary>
        /// 更改可叠加的状态的效果
        /// </summary>
        /// <param name="Receiver">状态添加者.</param>
        /// <param name="cRes">记录要加的状态.</param>
        private static void UpdateStatusEffect(GameObject Receiver, CharStatusRes cRes)
        {
            // If the receiver has no CharCtr, nothing happens. Otherwise every effect object of
            // this status is refreshed, apart from the ones named in HitEffect.
            if (Receiver.GetComponent<CharCtr>() != null)
            {
                var gos = Receiver.GetComponent<CharCtr>().GetStatusEffect(cRes.MoldeID);
                foreach (var go in gos)
                {
                    if (cRes.HitEffect != null && cRes.HitEffect.Contains(go.name))//受击特效不改状态数.
                    {
                        continue;
                    }
                    // Each updated effect gets lasttime 1000, and its layer is set to the record's
                    // m_AddBufferCount, the status's current stack count.
                    go.GetComponent<EffectCtr>().lasttime = 1000;
                    go.GetComponent<EffectCtr>().SetLayer(cRes.m_AddBufferCount);
                }
            }
        }

        /// <summary>
        /// 更改可叠加的状态的效果. 状态叠加时，可以修改状态特效的数量.
        /// </summary>
        /// <param name="Receiver">状态添加者.</param>
        /// <param name="cRes">记录要加的状态.</param>
        /// <param name="layerCount">叠加层数</param>
        private static void UpdateStatusEffect(GameObject Receiver, CharStatusRes cRes, int layerCount)
        {
            // This overload is the reverse of the one above: it touches only the effect objects
            // whose names are in HitEffect. It sets them to the given layerCount instead of the
            // record's count.
            if (Receiver.GetComponent<CharCtr>() != null)
            {
                var gos = Receiver.GetComponent<CharCtr>().GetStatusEffect(cRes.MoldeID);
                foreach (var go in gos)
                {
                    if (cRes.HitEffect != null && cRes.HitEffect.Contains(go.name))//受击特效不改状态数.
                    {
                        go.GetComponent<EffectCtr>().lasttime = 1000;
                        go.GetComponent<EffectCtr>().SetLayer(layerCount);
                    }
                }
            }
        }
        #endregion

        #region 状态触发方法.
        #region 被动技能的触发方法
        /// <summary>
        /// 执行状态触发器事件.
        /// </summary>
        /// <param name="type">状态Funcs.</param>
        /// <param name="lanuncher">获得该状态的GameObject.</param>
        public static void ExcuteStatusTriggerEvent(StatusFuncType type, GameObject lanuncher)
        {
            // Every status record of this func type on lanuncher fires its trigger sequence, and
            // each sequence runs on lanuncher itself.
            var cRes = GetCharStatusInfo(type, lanuncher);
            for (int i = 0; i < cRes.Count; i++)
            {
                var res = cRes[i];
                ExcuteStatusEvent(ModelType.StatusTrigger, res.MoldeID, lanuncher);//执行状态触发器事件序列
            }
        }

        /// <summary>
        /// 执行状态触发器事件.
        /// </summary>
        /// <param name="type">状态Funcs.</param>
        /// <param name="lanuncher">获得该状态的GameObject.</param>
        public static void ExcuteStatusTriggerEvent(StatusFuncType type, GameObject lanuncher, GameObject Excutetor)
        {
            // Unlike the overload above, only the first matching record fires, and its sequence
            // runs on Excutetor instead of on the status holder. An empty list does nothing.
            var cRes = GetCharStatusInfo(type, lanuncher);
            if (cRes.Count > 0)
            {
                CharStatusRes res = cRes[0];
                ExcuteStatusEvent(ModelType.StatusTrigger, res.MoldeID, Excutetor);//执行状态触发器事件序列
            }
        }
        #endregion

        #region 检查状态事件是否能触发
        /// <summary>
        /// 是否能执行状态事件.
        /// </summary>
        /// <param name="sEvent">状态事件.</param>
        /// <param name="Launcher">状态添加者.</param>
        /// <returns>是否能触发状态序列</returns>
        private static bool IsExecuteEvent(EStatusFuncEvent sEvent, GameObject Launcher)
        {
            // A missing status record for the event means the event cannot fire at all.
            CharStatusRes cRes = GetCurrentCharStatusInfo(sEvent, Launcher);
            if (cRes == null)
            {
                return false;
            }
            // The integer overload of Random.Range excludes its upper bound, so chance is 1 to 99.
            // A SuccessScale of 99 or more always passes, and 0 or less never does; a SuccessScale
            // of 30 passes on rolls 1 to 30.
            int chance = UnityEngine.Random.Range(1, 100);
            if (chance <= cRes.SuccessScale)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否能执行状态事件.
        /// </summary>
        /// <param name="cRes">状态记录.</param>
        /// <returns>是否能触发状态序列</returns>
        private static bool IsExecuteEvent(CharStatusRes cRes)
        {
            // Same chance roll as the overload above, but on a record the caller has already
            // looked up.
            if (cRes == null)
            {
                return false;
            }
            int chance = UnityEngine.Random.Range(1, 100);
            if (chance <= cRes.SuccessScale)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 无返回值的状态触.
        #region 状态触发者 TriggerStatus    
        /// <summary>
        /// 执行状态触发器的事件处理.
        /// </summary>
        /// <param name="type">状态类型.</param>
        /// <param name="Launcher">状态添加者.</param>
        /// <param name="Recevier">状态的接受者.</param>
        public static void TriggerStatus(StatusFuncType type, GameObject Launcher, GameObject Recevier, System.Collections.Generic.List<object> paramets = null)
        {            
            // Parameters are unboxed by position, so each boxed value must have exactly the cast
            // type: an int for HitTagger's first entry, a float for StealHP/StealMP, a string for
            // Rebound. Cases that read paramets need a non-null list of sufficient length. Types
            // without a case do nothing.
            switch (type)
            {
                case StatusFuncType.HitTagger: //受击触发
                    // HitTagger takes a skill ID and an optional trigger-type string; with only
                    // one entry the string is passed as null.
                    if (paramets.Count > 1)
                    {
                        HitTrigger(Launcher, Recevier, (int)paramets[0], (string)paramets[1]);
                    }
                    else
                    {
                        HitTrigger(Launcher, Recevier, (int)paramets[0], null);
                    }
                    break;
                case StatusFuncType.GetHitTrigger://中招触发
                    GetHitTrigger(Launcher, Recevier);
                    break;
                case StatusFuncType.InterruptTrigger:  //中断触发
                case StatusFuncType.KnockbackTrigger:  //击退触发
                case StatusFuncType.KnockdownTrigger:  //击倒触发
                case StatusFuncType.BoundFloatTrigger:  //击飞触发
                    TriggerInterrupt(type, Launcher, Recevier);
                    break;
                case StatusFuncType.Hide://隐身触发
                    // For Hide, entry 0 must be a string and entry 1 a float.
                    ClearHideStatus(Launcher, Recevier, (string)paramets[0], (float)paramets[1]);
                    break;
                case StatusFuncType.StealHP://吸取生命触发
                case StatusFuncType.StealMP://吸取法力触发                    
                    TriggerStealEffect(type, Launcher, Recevier, (float)paramets[0]);
                    break;
                case StatusFuncType.LoseLife://掉生命触发                    
                    TriggerLoseLife(Launcher, (int)paramets[0]);
                    break;
                case StatusFuncType.LifeRebound://生命反弹触发                 
                    TriggerLifeRebound(Launcher);
                    break;
                case StatusFuncType.Rebound://伤害反弹触发
                    TriggerRebound(Launcher, Recevier, (string)paramets[0]);
                    break;
                case StatusFuncType.AddStatusTime://增益状态靠近时间触发.
                    GetStatusAddTime(Launcher);
                    break;                
                case StatusFuncType.InjuredCount: //受击计数触发.
                    // The string in entry 0 must name an AttackDistanceType member; Enum.Parse
                    // throws otherwise.
                    TriggerInjuredCountToDefend(Launcher, (AttackDistanceType)Enum.Parse(typeof(AttackDistanceType), (string)paramets[0]));
                    break;
                case StatusFuncType.ComboHitTrigger: //连击触发
                    ComboHitTrigger(Launcher, Recevier, (int)paramets[0]);
                    break;
                case StatusFuncType.Aura: //光环，给距离目标一定范围内的角色加buffer.
                    Aura(Launcher, Recevier);
                    break;
                case StatusFuncType.DeadTagger:
                    DeadTrigger(Launcher, (int)paramets[0]);
                    break;
                case StatusFuncType.DeadDamage:
                    TriggerDeadDamageEvent(Launcher, (int)paramets[0]);
                    break;
                case StatusFuncType.PickProp:
                    TriggerPickProp();
                    break;
                default:  //无效的触发器
                    break;
            }
        }
        /// <summary>
        /// 执行状态触发器的事件处理.
        /// </summary>
        /// <param name="type">状态类型.</param>
        /// <param name="Launcher">状态添加者.</param>
        /// <param name="Recevier">状态的接受者.</param>
        public static object TriggerStatusByReturnValue(StatusFuncType type, GameObject Launcher, GameObject Recevier = null, System.Collections.Generic.List<object> paramets = null)
        {
            // Types without a case return null, so callers must handle a null result as well as
            // cast the object to the type each handler returns.
            object obj = null;
            switch (type)
            {
                case StatusFuncType.SelfSkillEmphasis:  //技能强化（自己)
                    obj = GetSkillEmphasisID(Launcher, (int)paramets[0]);
                    break;
                case StatusFuncType.DefendSkill: //防御技能
                    obj = DefendSkill(Launcher, Recevier, (string)paramets[0]);
                    break;
                case StatusFuncType.SkillEnergyDerate://技能能量消耗减少
                    obj = GetSkillEnergyDeratePerent(Launcher, (int)paramets[0]);
                    break;
                case StatusFuncType.DamageAdd://伤害加成、削减                    
                    // For DamageAdd, entry 0 chooses between the two handlers: 1 goes to
                    // TriggerDamageAdd and any other int goes to TriggerDamageDrate. Entries 1 and
                    // 2 are passed on to whichever is chosen.
                    int targetType = (int)paramets[0];
                    if (targetType == 1)
                    {
                        obj = TriggerDamageAdd(Launcher, Recevier, (int)paramets[1], (int)paramets[2]);
                    }
                    else
                    {
                        obj = TriggerDamageDrate(Launcher, Recevier, (int)paramets[1], (int)paramets[2]);
                    }
                    break;
                case StatusFuncType.DropPercent:    //暴击概率增量
                case StatusFuncType.ExpAdd:  //经验提升
                case StatusFuncType.ERChangeIntoLR://远程攻击转为范围随机瞬间攻击
                    obj = GetMaxPercent(Launcher, type);
                    break;
                case StatusFuncType.SalePropPricePercent://出售道具价格
                case StatusFuncType.BuyPropPricePercent:  //购买道具价格
                case StatusFuncType.ReplyPropAddPercent://药水回复量增量.
                    obj = GetAddPercent(Launcher, type);
                    break;
                case StatusFuncType.ChangeAttackType:   //改变攻击类型
                    obj = GetAttackType(Launcher);
                    break;
                case StatusFuncType.ExpandSkillRange:  //扩大攻击范围(面积)
                    // ExpandSkillRange expects a GameObject in entry 0; the as cast gives null for
                    // anything else.
                    obj = GetNewAreaObj(paramets[0] as GameObject, Launcher.GetComponent<CharInstanceModel>());
                    break;
                case StatusFuncType.ReboundKnife:   //反弹飞刀
                    obj = TriggerReboundKnife(Launcher, Recevier, (string)paramets[0]);
                    break;
                case StatusFuncType.Hide:  //隐身.
                    obj = GetHideEffectPerent(Launcher, Recevier, (int)paramets[0], (string)paramets[1], (float)paramets[2]);
                    break;
                case StatusFuncType.MaxDamage:       //最高伤值(增益减益状态）
                    obj = GetMaxDamage(Launcher, Recevier);
                    break;
            }
            return obj;
        }
        #endregion

        #region 技能强化

        /// <summary>
        /// 技能强化.
        /// </summary>
        /// <param name="gEvent">状态事件组织体.</param>
        /// <param name="Recevier">状态添加者.</param>
        public static void SelfSkillEmphasis(EStatusFuncEvent gEvent, GameObject Recevier)
        {
            // The event's own chance roll must pass before any emphasis is applied.
            if (IsExecuteEvent(gEvent, Recevier) == false)
            {
                return;
            }
            // Paramet1 holds the emphasis ID as an integer string. That ID is looked up to find
            // which skill it strengthens and at what level.
            int emphasisID = int.Parse(gEvent.Paramet1);
            ESkillEmphasis skillEmp = LBase.Get<ESkillEmphasis>(emphasisID);
            CharSkillCtr charSkillCtr = Recevier.GetComponent<CharSkillCtr>();
            //查找技能强化中是否有技能
            IMRoleSkillCast roleSkillCast = charSkillCtr.SkillCastList.FirstOrDefault(s => s.SkillID == skillEmp.SkillID);
            if (roleSkillCast != null && roleSkillCast.SkillID == skillEmp.SkillID)
            {
                // An existing emphasis is replaced only by one with a strictly higher Level. For
                // example, level 2 in place and a new level 3 means it is replaced, while an equal
                // level keeps the old one. LastEmphasisStatusID records which status supplied the
                // emphasis in force.
                if (roleSkillCast.EmphasisID > 0)
                {
                    var oldEmp = LBase.Get<ESkillEmphasis>(roleSkillCast.EmphasisID);
                    if (oldEmp.Level < skillEmp.Level)
                    {
                        roleSkillCast.EmphasisID = emphasisID;
                        roleSkillCast.LastEmphasisStatusID = gEvent.OwnerID;
                    }
                }
                else
                {
                    roleSkillCast.EmphasisID = emphasisID;
                    roleSkillCast.LastEmphasisStatusID = gEvent.OwnerID;
                }
            }
        }

        /// <summary>
        /// 获得技能强化的ID
        /// </summary>
        /// <param name="Recevier">状态添加者.</param>
        /// <param name="skillID">技能ID.</param>
        /// <returns>技能强化的ID.</returns>
        public static int GetSkillEmphasisID(GameObject Recevier, int skillID)
        {
            // Returns 0 when the character has no model or no SelfSkillEmphasis status, or when no
            // event targets skillID.
            CharInstanceModel charModel = Recevier.GetComponent<CharInstanceModel>();
            if (charModel == null)
            {
                return 0;
            }
            int maxEmphasisID = 0;
            if (charModel.IsHaveCurrentStatus(StatusFuncType.SelfSkillEmphasis))
            {
                var eventList = GetCurrentStatusFuncEventList(StatusFuncType.SelfSkillEmphasis, Recevier);
                // The result is the highest-level emphasis for skillID among the current events,
                // and the first one found wins a tie. For example, emphasis 11 at level 2 and
                // emphasis 12 at level 3 for the same skill give 12. No chance roll is made here.
                for (int i = 0; i < eventList.Count; i++)
                {
                    EStatusFuncEvent gEvent = eventList[i];
                    int emphasisID = int.Parse(gEvent.Paramet1);
                    ESkillEmphasis skillEmp = LBase.Get<ESkillEmphasis>(emphasisID);
                    if (skillID == skillEmp.SkillID)
                    {
                        if (maxEmphasisID > 0)
                        {
                            ESkillEmphasis curEmp = LBase.Get<ESkillEmphasis>(maxEmphasisID);
                            if (curEmp.Level < skillEmp.Level)
                            {
                                maxEmphasisID = emphasisID;
                            }
                        }
                        else
                        {
                            maxEmphasisID = emphasisID;
                        }
                    }
                }
            }
            return maxEmphasisID;
        }
        #endregion
        /// <summary>
        /// 光环
        /// </summary>
        /// <param name="Launcher">状态添加者.</param>
        /// <param name="Recevier">状态接受者.</param>
        public static void Aura(GameObject Launcher, GameObject Recevier)
        {
            // Aura events are read from the launcher, and each one that passes its own roll adds
            // the status ID in Paramet1 to the receiver.
            List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.Aura, Launcher);
            if (eventList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < eventList.Count; i++)
            {
                if (IsExecuteEvent(eventList[i], Launcher) == false)
                {
                    continue;
                }
                int auraStatus = int.Parse(eventList[i].Paramet1);
                // One call can add several statuses to the same receiver when the launcher holds
                // several aura events.
                AddStatusToChar(Launcher, Recevier, auraStatus);

            }
        }

        /// <summary>
        /// 技能打中时触发执行触发器动作.
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="Recevier"></param>
        public static void HitTrigger(GameObject Launcher, GameObject Recevier, int curSkillID, string triggerType)
        {
            List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.HitTagger, Launcher);
            if (eventList.Count == 0)
            {
                return;
            }
            // A hit that lands on a body part is redirected to the part's owning character.
            // sliderHit remembers that the hit was on a part.
            bool sliderHit = false;
            if (Recevier.GetComponent<CharPartCtr>() != null)
            {
                sliderHit = true;
                Recevier = Recevier.GetComponent<CharPartCtr>().CharObj; 
            }
            for (int i = 0; i < eventList.Count; i++)
            {
                if (IsExecuteEvent(eventList[i], Launcher) == false)
                {
                    continue;
                }
                CharStatusRes cRes = GetCurrentCharStatusInfo(eventList[i], Launcher);
                bool isHitTrigger = false;
                // A missing or unparsable Paramet3 leaves isHitTrigger false.
                bool.TryParse(eventList[i].Paramet3, out isHitTrigger);
                // It needs a status record and a ready delay (zero or below), then either a true
                // Paramet3, no CasterSkillID or a match with curSkillID.
                if (cRes != null && cRes.TriggerDelayTime <= 0 && ((cRes.CasterSkillID > 0 && cRes.CasterSkillID == curSkillID) || cRes.CasterSkillID == 0 || isHitTrigger))
                {
                    // Paramet1 must be literally true or false, because bool.Parse throws
                    // otherwise. Paramet2 must be an integer, the ID of a status to add, and 0 or
                    // below means no status is added.
                    bool isOwner = bool.Parse(eventList[i].Paramet1);
                    int operatorBuff = int.Parse(eventList[i].Paramet2);
                    if (isOwner)
                    {
                        if (operatorBuff > 0)
                        {
                            AddStatusToChar(Launcher, Launcher, operatorBuff);
                        }
                        // The status with model ID 418 fires on the launcher only for hits that
                        // did not land on a body part; every other status fires regardless.
                        if (cRes.MoldeID == 418)
                        {
                            if (!sliderHit)
                                ExcuteStatusEvent(ModelType.StatusTrigger, cRes.MoldeID, Launcher);
                        }
                        else
                            ExcuteStatusEvent(ModelType.StatusTrigger, cRes.MoldeID, Launcher);
                    }
                    else
                    {
                        if (operatorBuff > 0)
                        {
                            AddStatusToChar(Launcher, Recevier, operatorBuff);
                        }
                        // When not owner-targeted, both the extra status and the trigger sequence
                        // go to the character that was hit, which is the owning character if a
                        // part was struck.
                        ExcuteStatusEvent(ModelType.StatusTrigger, cRes.MoldeID, Recevier);
                    }
                    // Firing rearms the delay from the status model, so the same status cannot
                    // fire again until its delay falls back to zero or below. m_CurLastCount also
                    // drops by one, but never below zero.
                    cRes.TriggerDelayTime = cRes.GetModel().TriggerDelayTime;
                    if (cRes.m_CurLastCount > 0)
                    { cRes.m_CurLastCount -= 1; }
                }
            }
        }

        /// <summary>
        /// 中招时被动技能触发.
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="Recevier"></param>
        public static void GetHitTrigger(GameObject Launcher, GameObject Recevier)
        {
            // Events are read from the character being hit, not from the attacker, so these are
            // the defender's passive reactions.
            List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.GetHitTrigger, Recevier);
            if (eventList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < eventList.Count; i++)
            {
                if (IsExecuteEvent(eventList[i], Recevier) == false)
                {
                    continue;
                }
                // IsExecuteEvent already returned false when this same lookup found no record, so
                // cRes is present here.
                CharStatusRes cRes = GetCurrentCharStatusInfo(eventList[i], Recevier);
                if (cRes.TriggerDelayTime > 0)
                { continue; }
                // Paramet1 true runs the sequence on the defender itself; false runs it on the
                // attacker.
                bool isOwner = bool.Parse(eventList[i].Paramet1);
                if (isOwner)
                {
                    ExcuteStatusEvent(ModelType.StatusTrigger, cRes.MoldeID, Recevier);
                }
                else
                {
                    ExcuteStatusEvent(ModelType.StatusTrigger, cRes.MoldeID, Launcher);
                }
                cRes.TriggerDelayTime = cRes.GetModel().TriggerDelayTime;
                if (cRes.m_CurLastCount > 0)
                { cRes.m_CurLastCount -= 1; }
            }
        }

        /// <summary>
        /// 中断触发.
        /// </summary>
        /// <param name="type">时事件状态类型.</param>
        /// <param name="Launcher">状态添加者.</param>
        /// <param name="Recevier">状态接受者.</param>
        public static void TriggerInterrupt(StatusFuncType type, GameObject Launcher, GameObject Recevier)
        {
            // The event list depends on the interrupt kind (interrupt, knockback, knockdown or
            // float), read from the launcher.
            List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(type, Launcher);
            if (eventList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < eventList.Count; i++)
            {
                if (IsExecuteEvent(eventList[i], Launcher) == false)
                {
                    continue;
                }
                bool isOwner = false;
                // TryParse is used here, so a missing or malformed Paramet1 counts as false and
                // the sequence runs on the receiver.
                bool.TryParse(eventList[i].Paramet1, out isOwner);
                CharStatusRes cRes = GetCurrentCharStatusInfo(eventList[i], Launcher);
                if (!isOwner)
                {
                    ExcuteStatusEvent(ModelType.StatusTrigger, cRes.MoldeID, Recevier);
                }
                else
                {
                    ExcuteStatusEvent(ModelType.StatusTrigger, cRes.MoldeID, Launcher);
                }
                // No trigger delay is checked or rearmed for interrupt triggers; only the
                // remaining count is reduced.
                if (cRes.m_CurLastCount > 0)
                { cRes.m_CurLastCount -= 1; }
            }
        }
        /// <summary>
        /// Handles a character's DeadTagger statuses when it takes damage. It may fire their
        /// trigger sequences and, on a lethal hit, start a death skill and apply a temporary
        /// protective status.
        /// </summary>
        public static void DeadTrigger(GameObject Launcher, int curDamage)
        {
            List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.DeadTagger, Launcher);
            if (eventList.Count == 0)
            {
                return;
            }
            
            // For characters whose ActivityRange is 0 and that are currently floating, the
            // triggers proceed only if some event has Paramet2 true. Floating means a positive
            // m_FloatPara or animator layer 0 in the BoundFloat state.
            if ((int)Launcher.GetComponent<CharCtr>().roleEntity.ActivityRange == 0)
            {
                if (Launcher.GetComponent<CharCtr>().GetCharStateParams().m_FloatPara > 0 || Launcher.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BoundFloat"))
                {
                    bool hasStatus = false;
                    for (int i = 0; i < eventList.Count; i++)
                    {
                        var gEvent = eventList[i];
                        // Paramet2 is parsed with bool.Parse, so every event checked before a true
                        // one must hold true or false.
                        bool onFloat = bool.Parse(gEvent.Paramet2);
                        if (onFloat)
                        {
                            hasStatus = onFloat;
                            break;
                        }
                    }
                    if (!hasStatus)
                    { return; }
                }
            }
            for (int i = 0; i < eventList.Count; i++)
            {
                EStatusFuncEvent gEvent = eventList[i];
                if (IsExecuteEvent(gEvent, Launcher) == false)
                {
                    continue;
                }
                CharStatusRes cRes = GetCurrentCharStatusInfo(gEvent, Launcher);
                // This requires a delay strictly below zero, unlike the hit triggers, which accept
                // zero. The delay is rearmed before the sequence runs.
                if (cRes.TriggerDelayTime < 0)
                {
                    cRes.TriggerDelayTime = cRes.GetModel().TriggerDelayTime;
                    ExcuteStatusEvent(ModelType.StatusTrigger, cRes.MoldeID, Launcher);
                    // The death skill applies only when the damage would end the character, for
                    // example CurHP 40 and curDamage -40 give 0.
                    if (Launcher.GetComponent<CharInstanceModel>().RoleStatus.CurHP + curDamage <= 0)
                    {
                        int deadSkill = 0;
                        // Paramet1 is the death skill ID (0 if unparsable). Paramet3 gives the
                        // value stored in m_IsValidHPInDeadSkill and is false when empty. Paramet4
                        // chooses whether an Invincible event is added to a newly built protective
                        // status.
                        int.TryParse(gEvent.Paramet1, out deadSkill);
                        bool isValidHP = false;
                        if (!string.IsNullOrEmpty(gEvent.Paramet3))
                        {
                            isValidHP = bool.Parse(gEvent.Paramet3);
                        }
                        bool breakStatus = false;
                        bool.TryParse(gEvent.Paramet4, out breakStatus);
                        bool hasMinion = true;
                        // For a launcher whose name contains this string, hasMinion reflects
                        // whether any NPC-tagged object has either listed role name. It decides
                        // which clip is played below.
                        if (Launcher.name.Contains("BossOracleS"))
                        {
                            int minionCount = GameObject.FindGameObjectsWithTag("NPC").Where(c => c.GetComponent<CharCtr>().m_RoleName == "BossShadowS" || c.GetComponent<CharCtr>().m_RoleName == "BossWarriorS").ToList().Count;
                            hasMinion = minionCount > 0 ? true : false;
                        }
                       
                        // The death skill starts only once: not while the character is caught by a
                        // sling, and not if it is already in a death skill.
                        if (deadSkill > 0 && !Launcher.GetComponent<CharCtr>().GetCharStateParams().m_IsSlingCatch && !Launcher.GetComponent<CharCtr>().GetCharStateParams().m_IsInDeadSkill)
                        {
                            ESkills deadSkillRecord = LBase.Get<ESkills>(deadSkill);
                            CharSkillCtr charSkillCtr = Launcher.GetComponent<CharSkillCtr>();
                            // The running skill is ended before the death clip plays, and the
                            // character is then marked as in a skill. Forced movement is cancelled
                            // and velocity is zeroed so the clip plays in place.
                            charSkillCtr.OnSkillEnds();
                            if (Launcher.name.Contains("BossOracleS") && !hasMinion)
                            {
                                Launcher.GetComponent<Animator>().Play("CS_BossOracleS_5", 0);
                                Launcher.GetComponent<CharCtr>().GetCharStateParams().m_DeadSkill = "CS_BossOracleS_5";
                                Launcher.GetComponent<CharCtr>().GetCharStateParams().m_IsExcuteSpecialDeadSkill = true;
                            }
                            else
                            {
                                Launcher.GetComponent<Animator>().Play(deadSkillRecord.ClipName, 0);
                                Launcher.GetComponent<CharCtr>().GetCharStateParams().m_DeadSkill = deadSkillRecord.ClipName;
                            }
                            charSkillCtr.SetInSkill(true);
                            Launcher.GetComponent<CharCtr>().CancelForceMove(true, true);
                            Launcher.GetComponent<Rigidbody>().velocity = Vector3.zero;
                            // The HP at the moment the death skill starts is stored in m_DeadHP.
                            Launcher.GetComponent<CharCtr>().GetCharStateParams().m_DeadHP = (Launcher.GetComponent<CharInstanceModel>().RoleStatus.CurHP);
                            Launcher.GetComponent<CharCtr>().GetCharStateParams().m_IsInDeadSkill = true;
                            Launcher.GetComponent<CharCtr>().GetCharStateParams().m_IsValidHPInDeadSkill = isValidHP;
                            // A protective status created on an earlier death is reused by
                            // resetting its remaining time to 30. Otherwise a new one is built,
                            // and its ID is stored in m_DeadStatus for next time.
                            if (Launcher.GetComponent<CharCtr>().GetCharStateParams().m_DeadStatus > 0)
                            {
                                CharStatusRes status = GetStatus(Launcher, Launcher.GetComponent<CharCtr>().GetCharStateParams().m_DeadStatus);
                                if (status != null)
                                {
                                    status.m_CurLastTime = 30;
                                }
                            }
                            else
                            {
                                // The new status gets a fresh ID from GetNewStatusID, one stack, a
                                // remaining time of 30 and a SuccessScale of 100, so its own
                                // chance roll always passes.
                                CharStatusRes deadInvinceble = new CharStatusRes();
                                deadInvinceble.MoldeID = GetNewStatusID(Launcher);
                                deadInvinceble.m_AddBufferCount = 1;
                                deadInvinceble.m_CurLastTime = 30;
                                deadInvinceble.SuccessScale = 100;
                                deadInvinceble.MaxTriggerLayer = 1;

                                deadInvinceble.statusFuncEventList = new Dictionary<StatusFuncType, List<EStatusFuncEvent>>();
                                EStatusFuncEvent eEvent = new EStatusFuncEvent()
                                {
                                    OwnerID = deadInvinceble.MoldeID,
                                    EventName = StatusFuncType.DamageAdd,
                                    Paramet1 = "0",
                                    Paramet2 = "-0.99"
                                };
                                List<EStatusFuncEvent> gEvent_select = new List<EStatusFuncEvent>();
                                gEvent_select.Add(eEvent);
                                deadInvinceble.statusFuncEventList.Add(StatusFuncType.DamageAdd, gEvent_select);
                                if (breakStatus)
                                {
                                    gEvent_select.Clear();
                                    eEvent = new EStatusFuncEvent()
                                    {
                                        OwnerID = deadInvinceble.MoldeID,
                                        EventName = StatusFuncType.Invincible
                                    };
                                    gEvent_select.Add(eEvent);
                                    deadInvinceble.statusFuncEventList.Add(StatusFuncType.Invincible, gEvent_select);
                                }
                                deadInvinceble.FightAttribute = new EStatusFightAttribute()
                                {
                                    Tolerance = 10000,
                                    OwnerID = deadInvinceble.MoldeID
                                };
                                Launcher.GetComponent<CharCtr>().GetCharStateParams().m_DeadStatus = deadInvinceble.MoldeID;
                                // The status is added straight to the character's status list,
                                // without going through AddStatusToChar.
                                Launcher.GetComponent<CharInstanceModel>().m_CharStatusResList.Add(deadInvinceble);
                            }
                            // All debuffs are cleared once the death skill has begun.
                            ClearAllDebuffer(Launcher);
                        }
                    }
                    // After the first event that passes its roll and has an expired delay, the
                    // loop ends whether or not the hit was lethal, so at most one DeadTagger event
                    // fires per call.
                    break;
                }
            }
        }
        #endregion
        #endregion

    }

}
