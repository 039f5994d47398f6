/*
 * Turns a character's active status function events, whose parameters are stored as strings
 * (Paramet1 to Paramet7), into gameplay effects. These effects extend or expire status durations,
 * narrow the targets an attack may forcibly interrupt, and scale fight attributes. They also run
 * status-trigger event chains on skill casts, play defend or counter skills once damage builds up,
 * and total replisome bonuses. Most methods follow one path: fetch CharInstanceModel, return a
 * neutral result when it is absent, test IsHaveCurrentStatus for one StatusFuncType, then walk the
 * events or CharStatusRes instances, gate each with IsExecuteEvent and parse its parameters. State
 * is shared through CharStatusRes fields such as m_CurLastTime, m_CountCoolingTime,
 * m_ExtrasStatusID and the loss counters, so results depend on what earlier calls left there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using DG.Tweening;
using Lemon;
using UnityEngine;
using System.Linq;

namespace Assets.Scripts.Model.Logic
{
    public partial class Status
    {

        /// <summary>
        /// 触发状态修改消失时间
        /// </summary>
        /// <param name="statusID"></param>
        /// <param name="Recevier"></param>
        public static void TriggerCastStatusChangeTime(int statusID, GameObject Recevier)
        {
            // The extension amount comes from the current player's statuses, not from Recevier;
            // Recevier only supplies the status instance whose remaining time grows.
            GameObject Launcher = LPlayerStatus.GetCurrentPlayer();
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return;
            }
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.CastStatusChangeTime))
            {
                // Events are walked in list order, and the loop stops at the first one that
                // extends the time, so matching events never stack. For example, passing events
                // with Paramet1 "1.5" and "2" add only 1.5.
                List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.CastStatusChangeTime, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    EStatusFuncEvent eStatusFuncEvent = eventList[i];
                    if (IsExecuteEvent(eStatusFuncEvent, Launcher))
                    {
                        // Parsed with InvariantCulture so "1.5" reads the same on every locale;
                        // zero or negative values are skipped and the loop moves to the next
                        // event.
                        float addTime = float.Parse(eStatusFuncEvent.Paramet1, CultureInfo.InvariantCulture);
                        if (addTime > 0)
                        {
                            // The status is matched by MoldeID; if Recevier holds several
                            // instances with that ID, FirstOrDefault picks the earliest in
                            // m_CharStatusResList, and none found means that event adds nothing.
                            CharStatusRes cres = Recevier.GetComponent<CharInstanceModel>().m_CharStatusResList.FirstOrDefault(s => s.MoldeID == statusID);
                            if (cres != null)
                            {
                                cres.m_CurLastTime += addTime;
                                break;
                            }
                        }
                    }
                }
            }       
        }

        /// <summary>
        /// 运动时添加状态
        /// </summary>
        /// <param name="Recevier"></param>
        public static void CheckMoveAddStatus(GameObject Recevier)
        {
            CharInstanceModel charInstanceModel = Recevier.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return;
            }
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.MoveAddStatus))
            {
                List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.MoveAddStatus, Recevier);
                // Only the first MoveAddStatus event is considered, and it must pass
                // IsExecuteEvent before anything is added.
                if (!IsExecuteEvent(eventList[0], Recevier))
                {
                    return;
                }
                // cres is the status instance owning that event; it remembers which status was
                // added so TriggerMoveAddStatus can find it again.
                CharStatusRes cres = GetCurrentCharStatusInfo(eventList[0], Recevier);
                //添加状态
                int statusID = int.Parse(eventList[0].Paramet1);
                // Recevier is passed as both source and target, so the character applies the
                // status to itself; Paramet1 must be an integer or int.Parse throws.
                AddStatusToChar(Recevier, Recevier, statusID, 0, 0);
                // m_ExtrasStatusID is written only while it is still 0, so repeated calls keep the
                // first added status ID rather than overwriting it.
                if (cres.m_ExtrasStatusID == 0)
                {
                    cres.m_ExtrasStatusID = statusID;
                }
            }
        }

        /// <summary>
        /// 触发运动时添加状态
        /// </summary>
        /// <param name="Recevier"></param>
        public static void TriggerMoveAddStatus(GameObject Recevier)
        {
            CharInstanceModel charInstanceModel = Recevier.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return;
            }
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.MoveAddStatus))
            {
                // Every status instance carrying MoveAddStatus is visited here, whereas
                // CheckMoveAddStatus reads only the first event.
                List<CharStatusRes> cresList = GetCharStatusInfo(StatusFuncType.MoveAddStatus, Recevier);
                foreach (CharStatusRes cres in cresList)
                {
                    // Instances whose m_ExtrasStatusID is still 0 have not yet added a status
                    // through CheckMoveAddStatus and are skipped.
                    if (cres.m_ExtrasStatusID > 0)
                    {
                        CharStatusRes addStatus = GetStatus(Recevier, cres.m_ExtrasStatusID);
                        if (addStatus != null)
                        {
                            // Setting m_CurLastTime to 0 leaves the added status with no remaining
                            // time rather than removing it; TriggerLoseLifeValueDefend and
                            // TriggerLoseLifeDefend treat m_CurLastTime <= 0 as inactive.
                            addStatus.m_CurLastTime = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取攻击可打断目标的对象
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="Receviers"></param>
        public static List<GameObject> GetEnforeInterruptObjsOnTorlence(GameObject Launcher, List<GameObject> Receviers)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return Receviers;
            }
            // torlanceMax sums Paramet1 times the stack count m_AddBufferCount over every event of
            // every instance. For example, two instances with Paramet1 "50" and stacks 2 and 1
            // give 100 + 50 = 150.
            int torlanceMax = 0;
            CharStatusRes coolCS = null;
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.EnforeInterruptOnTorlence))
            {
                List<CharStatusRes> charResList = GetCharStatusInfo(StatusFuncType.EnforeInterruptOnTorlence, Launcher);
                // coolCS ends up as the instance whose model has the smallest CountCoolingTime;
                // ties keep the earlier one. The first pass compares charResList[0] with itself
                // and changes nothing.
                coolCS = charResList[0];
                for (int j = 0; j < charResList.Count; j++)
                {
                    CharStatusRes charRes = charResList[j];
                    List<EStatusFuncEvent> eList = GetCurrentStatusFuncEventListForStatusID(StatusFuncType.EnforeInterruptOnTorlence, Launcher, charRes.MoldeID);
                    for (int i = 0; i < eList.Count; i++)
                    {
                        torlanceMax = torlanceMax + int.Parse(eList[i].Paramet1) * charRes.m_AddBufferCount;
                    }
                    if (coolCS.GetModel().CountCoolingTime > charRes.GetModel().CountCoolingTime)
                    {
                        coolCS = charRes;
                    }
                   
                }
            }
            // With no such status, or a total of zero or less, the input list itself is returned
            // unchanged.
            if (torlanceMax > 0)
            {
                List<GameObject> ableReceviers = new List<GameObject>();
                for (int i = 0; i < Receviers.Count; i++)
                {
                    CharInstanceModel charInstance = Receviers[i].GetComponent<CharInstanceModel>();
                    if (charInstance != null)
                    {
                        // The comparison is strict: a target with Tolerance 150 is not
                        // interruptible when torlanceMax is 150. Receivers without
                        // CharInstanceModel are dropped.
                        if (charInstance.RoleStatus.FightAttribute.Tolerance < torlanceMax)
                        {
                            ableReceviers.Add(Receviers[i]);
                        }
                    }
                }
                // The cooldown is restarted from the model only when at least one target
                // qualified. Readiness is not checked here; IsEnforeInterruptOnTorlence reads
                // m_CountCoolingTime on the instance picked by the same rule.
                if (ableReceviers.Count > 0 && coolCS != null)
                {
                    coolCS.m_CountCoolingTime = coolCS.GetModel().CountCoolingTime;
                }
                // This list may be empty, unlike the no-status path, which hands back every
                // receiver.
                return ableReceviers;
            }
            return Receviers;
        }

        /// <summary>
        /// 直接强制击飞判定
        /// </summary>
        /// <param name="Launcher"></param>
        /// <returns></returns>
        public static bool IsEnforeInterruptOnTorlence(GameObject Launcher)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return false;
            }
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.EnforeInterruptOnTorlence))
            {
                // Uses the same selection as GetEnforeInterruptObjsOnTorlence, the smallest model
                // CountCoolingTime with ties kept by the earlier instance, so both methods look at
                // the same instance.
                List<CharStatusRes> charResList = GetCharStatusInfo(StatusFuncType.EnforeInterruptOnTorlence, Launcher);
                CharStatusRes coolCS = null;
                if (charResList.Count > 0)
                {
                    coolCS = charResList[0];
                    for (int i = 0; i < charResList.Count; i++)
                    {
                        CharStatusRes cres = charResList[i];
                        if (coolCS.GetModel().CountCoolingTime > cres.GetModel().CountCoolingTime)
                        {
                            coolCS = cres;
                        }
                    }
                }
                if (coolCS != null)
                {
                    // Ready means the remaining cooldown has reached zero or below. The countdown
                    // itself is not advanced here, and an empty instance list gives false.
                    if (coolCS.m_CountCoolingTime <= 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 触发装备装备装备加成
        /// </summary>
        /// <param name="Launcher"></param>
        public static EFightRoleAttribute TriggerEquipmentAdd(GameObject Launcher, EFightRoleAttribute fightAttrResult)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return fightAttrResult;
            }
            // Each rate accumulates across all EquipmantAdd instances, with every value multiplied
            // by that instance's stack count m_AddBufferCount.
            float hpRate = 0;
            float spRate = 0;
            float attackRate = 0;
            float criticalRate = 0;
            float criticalStrikeOddsRate = 0;
            float firstHPRate = 0;
            float firstDefendRate = 0;
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.EquipmantAdd))
            {
                List<CharStatusRes> charResList = GetCharStatusInfo(StatusFuncType.EquipmantAdd, Launcher);
                for (int j = 0; j < charResList.Count; j++)
                {
                    CharStatusRes cres = charResList[j];
                    // Only the first event of each instance is read. Paramet1 and Paramet2 are
                    // required, while Paramet3 to Paramet7 may be blank and then count as 0.
                    List<EStatusFuncEvent> eList = GetCurrentStatusFuncEventListForStatusID(StatusFuncType.EquipmantAdd, Launcher, cres.MoldeID);
                    float hp = float.Parse(eList[0].Paramet1, CultureInfo.InvariantCulture);
                    float sp = float.Parse(eList[0].Paramet2, CultureInfo.InvariantCulture);
                    float attack = 0F;
                    if (!string.IsNullOrEmpty(eList[0].Paramet3))
                    {
                        attack = float.Parse(eList[0].Paramet3, CultureInfo.InvariantCulture);
                    }
                    float criticalStrikeOdd = 0;
                    if (!string.IsNullOrEmpty(eList[0].Paramet4))
                    {
                        criticalStrikeOdd = float.Parse(eList[0].Paramet4, CultureInfo.InvariantCulture);
                    }
                    float critical = 0F;
                    if (!string.IsNullOrEmpty(eList[0].Paramet5))
                    {
                        critical = float.Parse(eList[0].Paramet5, CultureInfo.InvariantCulture);
                    }
                    float firstHPBuffer = 0;
                    if (!string.IsNullOrEmpty(eList[0].Paramet6))
                    {
                        firstHPBuffer = float.Parse(eList[0].Paramet6, CultureInfo.InvariantCulture);
                    }
                    float firstDefendBuffer = 0F;
                    if (!string.IsNullOrEmpty(eList[0].Paramet7))
                    {
                        firstDefendBuffer = float.Parse(eList[0].Paramet7, CultureInfo.InvariantCulture);
                    }
                    // Mapping: Paramet1 to LifeRevertSpeed, Paramet2 to EnergyRevertSpeed,
                    // Paramet3 to Attack, Paramet4 to CriticalStrikeOdds, Paramet5 to Critical,
                    // Paramet6 to LifeLimit, Paramet7 to Defend.
                    hpRate += hp * cres.m_AddBufferCount;
                    spRate += sp * cres.m_AddBufferCount;
                    attackRate += attack * cres.m_AddBufferCount;
                    criticalStrikeOddsRate += criticalStrikeOdd * cres.m_AddBufferCount;
                    criticalRate += critical * cres.m_AddBufferCount;
                    firstHPRate += firstHPBuffer * cres.m_AddBufferCount;
                    firstDefendRate += firstDefendBuffer * cres.m_AddBufferCount;
                }
            }
            // Each positive total scales the value already in fightAttrResult by (1 + rate); zero
            // or negative totals leave that attribute untouched.
            if (hpRate > 0)
            {
                fightAttrResult.LifeRevertSpeed = fightAttrResult.LifeRevertSpeed + fightAttrResult.LifeRevertSpeed * hpRate;
            }
            if (spRate > 0)
            {
                fightAttrResult.EnergyRevertSpeed = fightAttrResult.EnergyRevertSpeed + fightAttrResult.EnergyRevertSpeed * spRate;
            }
            if (attackRate > 0)
            {
                // Integer fields truncate the bonus. For example, Attack 105 with attackRate 0.15
                // (0.05 × 3 stacks) gives 105 + (int)15.75 = 120.
                fightAttrResult.Attack = fightAttrResult.Attack + (int)(fightAttrResult.Attack * attackRate);
            }
            if (criticalStrikeOddsRate > 0)
            {
                fightAttrResult.CriticalStrikeOdds = fightAttrResult.CriticalStrikeOdds + fightAttrResult.CriticalStrikeOdds * criticalStrikeOddsRate;
            }
            if (criticalRate > 0)
            {
                fightAttrResult.Critical = fightAttrResult.Critical + fightAttrResult.Critical * criticalRate;
            }
            if (firstHPRate > 0)
            {
                fightAttrResult.LifeLimit = fightAttrResult.LifeLimit + (int)(fightAttrResult.LifeLimit * firstHPRate);
            }
            if (firstDefendRate > 0)
            {
                fightAttrResult.Defend = fightAttrResult.Defend + (int)(fightAttrResult.Defend * firstDefendRate);
            }
            // The scaled attributes are handed back, so callers should use the returned value.
            return fightAttrResult;
        }

        /// <summary>
        /// 触发技能特殊释放情况
        /// </summary>
        /// <param name="Launcher"></param>
        /// <param name="skillID"></param>
        public static void TriggerSkillSpecialEvent(GameObject Launcher, int skillID)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return;
            }
            // commandID comes from the caster's cast entry for skillID; without that entry nothing
            // fires.
            IMRoleSkillCast skillCast = charInstanceModel.RoleStatus.SkillCastList.FirstOrDefault(s => s.SkillID == skillID);
            if (skillCast == null)
            {
                return;
            }
            int commandID = skillCast.CommandID;
            List<EStatusFuncEvent> events = new List<EStatusFuncEvent>();
            // Unlike TriggerSkillEmphasis, events here are not gated by IsExecuteEvent; selection
            // depends only on Paramet1, Paramet2 and the command ID.
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.SkillSpecialEvent))
            {
                List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.SkillSpecialEvent, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    EStatusFuncEvent eStatusFuncEvent = eventList[i];
                    // bool.Parse accepts "true" or "false" in any letter case and throws on other
                    // text. Paramet1 true selects the event for any command. Otherwise Paramet2
                    // true selects it only for commands 3, 4, 9 or 12, and both false select it
                    // only for every other command.
                    bool isGroud = bool.Parse(eStatusFuncEvent.Paramet1);
                    bool isAir = bool.Parse(eStatusFuncEvent.Paramet2);
                    if (isGroud)
                    {
                        if (!events.Contains(eStatusFuncEvent))
                        {
                            events.Add(eStatusFuncEvent);
                        }
                    }
                    else if (isAir)
                    {
                        if (commandID == 3 || commandID == 4 || commandID == 9 || commandID == 12)
                        {
                            if (!events.Contains(eStatusFuncEvent))
                            {
                                events.Add(eStatusFuncEvent);
                            }
                        }
                    }
                    else
                    {
                        // For example, an event ("false", "false") fires for commandID 5 but not
                        // for commandID 9, while ("false", "true") does the reverse.
                        if (commandID != 3 && commandID != 4 && commandID != 9 && commandID != 12 && !events.Contains(eStatusFuncEvent))
                        {
                            events.Add(eStatusFuncEvent);
                        }
                    }

                }
            }
            for (int i = 0; i < events.Count; i++)
            {
                // For each selected event, the StatusTrigger events owned by its OwnerID at layer
                // 0 run with Launcher as the source.
                List<EStatusEvent> SEvents = LObjectIndex.ListStatusEventByEventTypeAndOwnerIdAndLayer(ModelType.StatusTrigger.ToString(), events[i].OwnerID, 0);
                if (SEvents.Count > 0)
                {
                    EventManager.ExcuteAllEvent(SEvents, Launcher);
                }
            }
        }

        /// <summary>
        /// Runs the StatusTrigger chains of SkillEmphasis events whose Paramet1 equals skillID and
        /// that pass IsExecuteEvent. frameID (1 unless given) and the event's Paramet1 are
        /// forwarded to EventManager.ExcuteAllEvent.
        /// </summary>
        public static void TriggerSkillEmphasis(GameObject Launcher, int skillID, int frameID = 1)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return;
            }
            List<EStatusFuncEvent> events = new List<EStatusFuncEvent>();
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.SkillEmphasis))
            {
                List<EStatusFuncEvent> eventList =GetCurrentStatusFuncEventList(StatusFuncType.SkillEmphasis, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    EStatusFuncEvent eStatusFuncEvent = eventList[i];
                    // Paramet1 must parse as an integer, or int.Parse throws before any matching
                    // starts.
                    int SkillID = int.Parse(eStatusFuncEvent.Paramet1);
                    if (skillID==SkillID)
                    {
                        if (!IsExecuteEvent(eStatusFuncEvent, Launcher))
                        {
                            continue;
                        }
                        // Contains stops the same event object from being queued twice, so its
                        // chain runs once per call.
                        if (!events.Contains(eStatusFuncEvent))
                        {
                            events.Add(eStatusFuncEvent);
                        }
                    }
                }
            }
            for (int i = 0; i < events.Count; i++)
            {
                List<EStatusEvent> SEvents = LObjectIndex.ListStatusEventByEventTypeAndOwnerIdAndLayer(ModelType.StatusTrigger.ToString(), events[i].OwnerID, 0);
                if (SEvents.Count > 0)
                {
                    EventManager.ExcuteAllEvent(SEvents,Launcher,frameID, events[i].Paramet1);
                }
            }
        }

        /// <summary>
        /// 触发击杀怪物在特定部分
        /// </summary>
        public static void TriggerKillEnemyBaseOnTorlence(GameObject Launcher, GameObject deadObj, List<GameObject> FriendlyObjs)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null || FriendlyObjs == null)
            {
                return;
            }
            List<GameObject> ableFriendlyObjs = new List<GameObject>();
            GameObject gameObj = null;
            for (int i = 0; i < FriendlyObjs.Count; i++)
            {
                // Friends qualify when they have no CharPartCtr, do have a CharInstanceModel, and
                // have Tolerance below 500.
                if (FriendlyObjs[i].GetComponent<CharPartCtr>() == null && FriendlyObjs[i].GetComponent<CharInstanceModel>() != null && FriendlyObjs[i].GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Tolerance < 500)
                {
                    ableFriendlyObjs.Add(FriendlyObjs[i]);
                }
            }
            // The status lookup is skipped entirely when no friend qualifies, so gameObj stays
            // null and nothing spawns.
            if (ableFriendlyObjs.Count > 0 && charInstanceModel.IsHaveCurrentStatus(StatusFuncType.KillEnemyBaseOnTorlance))
            {
                List<EStatusFuncEvent> eventList = Status.GetCurrentStatusFuncEventList(StatusFuncType.KillEnemyBaseOnTorlance, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    EStatusFuncEvent eStatusFuncEvent = eventList[i];
                    if (!IsExecuteEvent(eStatusFuncEvent, Launcher))
                    {
                        continue;
                    }
                    //目标Tolerance小于该属性
                    int toleranceTarget = int.Parse(eStatusFuncEvent.Paramet1);
                    if (deadObj.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Tolerance <= toleranceTarget)
                    {
                        // The int overload of Random.Range excludes its upper bound, so index runs
                        // from 0 to ableFriendlyObjs.Count - 1.
                        int index = UnityEngine.Random.Range(0, ableFriendlyObjs.Count);
                        gameObj = ableFriendlyObjs[index];
                        break;
                    }
                }
            }
            if (gameObj != null)
            {
                // Spawns a replisome from Launcher at its current position aimed at the chosen
                // friend; the remaining arguments are fixed values.
                ReplisomeObj.GenerateReplisome(Launcher, Launcher.transform.position, gameObj, new Vector3(1,0,0), 10, string.Empty, string.Empty, string.Empty, true, 3);
            }
        }

        /// <summary>
        /// 反击QE
        /// </summary>
        /// <param name="Launcher"></param>
        public static bool TriggerDefendQE(GameObject Launcher, GameObject Recevier)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return false;
            }
            // Only the first DefendQE event is checked; false tells the caller that no counter
            // skill was started.
            List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.DefendQE, Launcher);
            if (eventList.Count == 0)
            {
                return false;
            }
            if (!IsExecuteEvent(eventList[0], Launcher))
            {
                return false;
            }
            int skillID = 0;
            bool isBack = false;
            CharCtr charCtr = Launcher.GetComponent<CharCtr>();
            // The interrupted skill's facing, clip name and normalized animation time are saved
            // before SkillBreak replaces the current animation.
            charCtr.GetCharStateParams().BreakSkillForward = charCtr.GetCharStateParams().IsCharForword;
            charCtr.GetCharStateParams().BreakSkillName = charCtr.GetCurrentPlayingAnimationClip();
            charCtr.GetCharStateParams().BreakSkillFrame = Launcher.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
            // A positive xDistance means Launcher stands to the right of Recevier. The grounded
            // IDs are 2951 for right and 2949 for left, and the airborne IDs are 2957 and 2955.
            float xDistance = Launcher.transform.position.x - Recevier.transform.position.x;
            if (xDistance > 0)
            {   // 右
                isBack = false;
                if (charCtr.GetCharStateParams().m_FloatPara == 0)
                {
                    skillID = 2951;
                }
                else//空中落地
                {
                    skillID = 2957;
                }
            }
            else
            {   // 左
                isBack = true;
                if (charCtr.GetCharStateParams().m_FloatPara == 0)
                {
                    skillID = 2949;
                }
                else
                {
                    skillID = 2955;
                }
            }
            // While airborne the facing flag is inverted, and without UnlockAirQE the skill is
            // cleared. For example, Launcher at x 5, Recevier at x 3 and m_FloatPara 0.5 pick 2957
            // with isBack turned true, or nothing without the unlock.
            if (charCtr.GetCharStateParams().m_FloatPara > 0)
            {
                isBack = !isBack;
                if (!charInstanceModel.IsHaveCurrentStatus(StatusFuncType.UnlockAirQE))
                {
                    skillID = 0;
                }
            }
            if (skillID > 0)
            {
                // The chosen ID must also be in the caster's SkillCastList; otherwise no counter
                // plays and false is returned.
                IMRoleSkillCast skillCast = charInstanceModel.RoleStatus.SkillCastList.FirstOrDefault(c => c.SkillID == skillID);
                if (skillCast != null)
                {
                    Launcher.GetComponent<CharSkillCtr>().SkillBreak(skillCast.SkillID, isBack, 10000, true, true, false, 0, false, false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 加非完美格挡
        /// </summary>
        /// <param name="Launcher"></param>
        /// <returns></returns>
        public static float TriggerAddIterruptInvincibleTime(GameObject Launcher)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return 0;
            }
            // Sums Paramet1 over every passing event. For example, 0.2 and 0.3 give 0.5, and no
            // status or no passing event gives 0.
            float AddTime = 0;
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.AddIterruptInvincibleTime))
            {
                List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.AddIterruptInvincibleTime, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    EStatusFuncEvent eStatusFuncEvent = eventList[i];
                    if (!IsExecuteEvent(eStatusFuncEvent, Launcher))
                    {
                        continue;
                    }
                    //buff时间持续
                    float addTime = float.Parse(eStatusFuncEvent.Paramet1, CultureInfo.InvariantCulture);
                    AddTime = AddTime + addTime;
                }
            }
            return AddTime;
        }

        /// <summary>
        /// 任意伤害受击
        /// </summary>
        /// <param name="launcher"></param>
        /// <param name="changeHP"></param>
        /// <param name="attackType"></param>
        public static void TriggerLoseLifeValueDefend(GameObject launcher, ref int changeHP, string attackType)
        {
            CharInstanceModel charInstanceModel = launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return;
            }
            // Only instances with time left are searched. Among their passing events whose
            // Paramet3 is blank or equals attackType, the lowest Paramet1 threshold and its
            // Paramet2 skill are chosen.
            int defendSkillID = 0;
            int minThreshold = 0;
            CharStatusRes selectCR = null;
            List<CharStatusRes> charResList = GetCharStatusInfo(StatusFuncType.LoseLifeValueDefend, launcher);
            if (charResList.Count > 0)
            {
                foreach (CharStatusRes cr in charResList)
                {
                    if (cr.m_CurLastTime <= 0)
                    {
                        continue;
                    }
                    List<EStatusFuncEvent> events = cr.statusFuncEventList[StatusFuncType.LoseLifeValueDefend];
                    foreach (EStatusFuncEvent e in events)
                    {
                        if (!IsExecuteEvent(e, launcher))
                        {
                            continue;
                        }
                        int lifeLoseValue = int.Parse(e.Paramet1);
                        int skillID = int.Parse(e.Paramet2);
                        string attack = e.Paramet3;
                        // The attack type match is exact, case-sensitive string equality; a blank
                        // Paramet3 matches every attack type.
                        if (string.IsNullOrEmpty(attack) || attack == attackType)
                        {
                            // The lowest life-loss threshold among the matching events wins. If
                            // the first match has a threshold of 0, minThreshold stays 0 and the next
                            // match takes its place.
                            if (minThreshold == 0)
                            {
                                minThreshold = lifeLoseValue;
                                selectCR = cr;
                                defendSkillID = skillID;
                            }
                            else if (minThreshold > lifeLoseValue)
                            {
                                minThreshold = lifeLoseValue;
                                selectCR = cr;
                                defendSkillID = skillID;
                            }
                        }
                    }
                }
            }
            // Without a selected instance, a non-zero threshold and a skill, the hit is not even
            // counted toward the threshold.
            if (selectCR == null || minThreshold == 0 || defendSkillID == 0)
            {
                return;
            }
            // Damage magnitude accumulates on the selected instance across hits. When the
            // threshold is met but cooldown or silence blocks the skill, the total is kept and the
            // next hit tries again.
            selectCR.loseLifeValCount += Mathf.Abs(changeHP);
            if (selectCR.loseLifeValCount >= minThreshold)
            {
                if (selectCR.m_CountCoolingTime <= 0 && !IsSilenceSkill(launcher, defendSkillID))
                {
                    int loseValCount = selectCR.loseLifeValCount;
                    // The counter is cleared before SkillBreak, so a skill that does not play
                    // still discards the stored loss.
                    selectCR.loseLifeValCount = 0;
                    bool isPlay = launcher.GetComponent<CharSkillCtr>().SkillBreak(defendSkillID, launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, 0, false, false, true);
                    if (isPlay)
                    {
                        ESkills eSkill = LBase.Get<ESkills>(defendSkillID);
                        launcher.GetComponent<CharCtr>().GetCharStateParams().m_CurrentDefendSkill = eSkill.ClipName;
                        // The overshoot is handed back through changeHP. For example, threshold
                        // 100, stored 80 and changeHP -50 give a stored 130 and an overshoot of
                        // 30, so changeHP becomes -20, just the amount needed to reach 100.
                        if (loseValCount > minThreshold)
                        {
                            changeHP = changeHP + (loseValCount - minThreshold);
                        }
                        // The cooldown restarts from the model value only after the skill actually
                        // played, and then the LoseLifeValueDefend trigger events run.
                        selectCR.m_CountCoolingTime = selectCR.GetModel().CountCoolingTime;
                        ExcuteStatusTriggerEvent(StatusFuncType.LoseLifeValueDefend, launcher);
                    }

                }
            }
        }

        /// <summary>
        /// 任意受击按血量百分比
        /// </summary>
        /// <param name="launcher"></param>
        /// <param name="changeHP"></param>
        /// <param name="attackType"></param>
        public static void TriggerLoseLifeDefend(GameObject launcher, ref int changeHP, string attackType)
        {
            CharInstanceModel charInstanceModel = launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return;
            }
            int defendSkillID = 0;
            float minThreshold = 0;
            CharStatusRes selectCR = null;
            List<CharStatusRes> charResList = GetCharStatusInfo(StatusFuncType.LoseLifeDefend, launcher);
            if (charResList.Count > 0)
            {
                foreach (CharStatusRes cr in charResList)
                {
                    if (cr.m_CurLastTime <= 0)
                    {
                        continue;
                    }
                    List<EStatusFuncEvent> events = cr.statusFuncEventList[StatusFuncType.LoseLifeDefend];
                    foreach (EStatusFuncEvent e in events)
                    {
                        if (!IsExecuteEvent(e, launcher))
                        {
                            continue;
                        }
                        // Paramet1 is a fraction of LifeLimit, not an absolute value, and is
                        // parsed with InvariantCulture.
                        float lifeLoseValue = float.Parse(e.Paramet1, CultureInfo.InvariantCulture);
                        int skillID = 0;
                        // A missing or non-numeric Paramet2 leaves skillID at 0. The instance can
                        // still be selected and accumulate loss, but the skill check below blocks
                        // it from firing.
                        int.TryParse(e.Paramet2, out skillID);
                        string attack = e.Paramet3;
                        if (string.IsNullOrEmpty(attack) || attack == attackType)
                        {
                            // The smallest non-zero threshold among the matching events wins. The
                            // first match is always taken because minThreshold starts at 0. A
                            // threshold of 0 leaves minThreshold at 0, so the next match replaces it.
                            if (minThreshold == 0)
                            {
                                minThreshold = lifeLoseValue;
                                selectCR = cr;
                                defendSkillID = skillID;
                            }
                            else if (minThreshold > lifeLoseValue)
                            {
                                minThreshold = lifeLoseValue;
                                selectCR = cr;
                                defendSkillID = skillID;
                            }
                        }
                    }
                }
            }
            if (selectCR == null || minThreshold == 0)
            {
                return;
            }
            selectCR.loseLifeCount += Mathf.Abs(changeHP);
            // For example, LifeLimit 1000 and 250 accumulated loss give lifeCount 0.25.
            float lifeCount = (float)selectCR.loseLifeCount / (float)charInstanceModel.RoleStatus.FightAttribute.LifeLimit;

            if (lifeCount >= minThreshold)
            {
                if (selectCR.m_CountCoolingTime <= 0 && defendSkillID > 0 && !IsSilenceSkill(launcher, defendSkillID))
                {
                    // The counter is cleared before SkillBreak, so a skill that fails to play
                    // still discards the stored loss.
                    selectCR.loseLifeCount = 0;
                    bool isPlay = launcher.GetComponent<CharSkillCtr>().SkillBreak(defendSkillID, launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, 0, false, false, true);
                    if (isPlay)
                    {
                        ESkills eSkill = LBase.Get<ESkills>(defendSkillID);
                        launcher.GetComponent<CharCtr>().GetCharStateParams().m_CurrentDefendSkill = eSkill.ClipName;
                        // The overshoot is converted back into HP and truncated. For example,
                        // threshold 0.2, stored 150 and a hit of -100 give 250, so (0.25 - 0.2) ×
                        // 1000 = 50 and changeHP becomes -50.
                        int preLifeCount = (int)((lifeCount - minThreshold) * charInstanceModel.RoleStatus.FightAttribute.LifeLimit);
                        changeHP = changeHP + preLifeCount;
                        // The cooldown restarts only after the defend skill played, and the
                        // LoseLifeDefend trigger events follow.
                        selectCR.m_CountCoolingTime = selectCR.GetModel().CountCoolingTime;
                        ExcuteStatusTriggerEvent(StatusFuncType.LoseLifeDefend, launcher);
                    }

                }
            }
        }

        /// <summary>
        /// 获取增加的怒气上限
        /// </summary>
        /// <param name="Launcher"></param>
        /// <returns></returns>
        public static int GetEnergyLimit(GameObject Launcher)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return 0;
            }
            // Returns the largest Paramet1 among the events rather than their sum, with no
            // IsExecuteEvent gate. For example, 20 and 50 give 50, and no events or only negative
            // values give 0.
            int maxLimit = 0;
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.EnergyLimit))
            {
                List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.EnergyLimit, Launcher);
                foreach (EStatusFuncEvent e in eventList)
                {
                    int limit = int.Parse(e.Paramet1);
                    if (maxLimit < limit)
                    {
                        maxLimit = limit;
                    }
                }
            }
            return maxLimit;
        }

        /// <summary>
        /// 触发状态唤醒时间
        /// </summary>
        /// <param name="cRes"></param>
        /// <returns></returns>
        public static bool TriggerEnergyTransformTime(GameObject Launcher, CharStatusRes cRes, int skillID)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return false;
            }
            // Only the passed cRes is checked for EnergyTransformTime, not the character's whole
            // status list.
            if (IsHaveCurStatusFunc(StatusFuncType.EnergyTransformTime, cRes))
            {
                if (!IsExecuteEvent(cRes))
                {
                    return false;
                }
                ESkills skillModel = LBase.Get<ESkills>(skillID);
                float time = 0;
                // Current MP plus the skill's skillInfoList entry, when present, is divided by 28.
                // For example, CurMP 56 and an entry of 14 give 70 / 28 = 2.5.
                if (charInstanceModel.skillInfoList.ContainsKey(skillID))
                {
                    time = (float)(charInstanceModel.RoleStatus.CurMP + charInstanceModel.skillInfoList[skillID]) / 28;
                }
                else
                {
                    time = (float)charInstanceModel.RoleStatus.CurMP / 28;
                }
                // All current MP is consumed whenever the transform runs, even when the resulting
                // time is later clamped.
                charInstanceModel.RoleStatus.CurMP = 0;
                cRes.m_CurLastTime = time;
                // The duration is capped at 3.5. For example, CurMP 140 gives 5, which is clamped
                // to 3.5.
                cRes.m_CurLastTime = Mathf.Min(cRes.m_CurLastTime, 3.5f);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取副本状态
        /// </summary>
        /// <param name="Launcher"></param>
        /// <returns></returns>
        public static float GetReplisomeState(GameObject Launcher, int type)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return 0;
            }
            // All three totals are summed over every passing event, and type decides which single
            // total is returned.
            float AddTime = 0;
            float AddDamage = 0;
            float AddAttack = 0;
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.ReplisomeState))
            {
                List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.ReplisomeState, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    if (!IsExecuteEvent(eventList[i], Launcher))
                    {
                        continue;
                    }
                    // Paramet1 (damage) and Paramet2 (time) are required parses. Paramet3 uses
                    // TryParse with thousands separators allowed, so "1,500" reads as 1500, and
                    // blank or invalid text counts as 0.
                    float damage = float.Parse(eventList[i].Paramet1, CultureInfo.InvariantCulture);
                    float lastTime = float.Parse(eventList[i].Paramet2, CultureInfo.InvariantCulture);
                    float Attack = 0; float.TryParse(eventList[i].Paramet3, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out Attack);
                   AddAttack+= Attack;
                    AddDamage += damage;
                    AddTime += lastTime;
                }
            }
            // type 1 returns damage and type 2 returns time; every other value, including 0,
            // returns attack.
            if (type == 1)
            {
                return AddDamage;
            }
            else if (type == 2)
            {
                return AddTime;
            }
            else
            {
                return AddAttack;
            }
        }

        /// <summary>
        ///获取副本持续时间状态
        /// </summary>
        /// <param name="Launcher"></param>
        /// <returns></returns>
        public static float GetReplisomeAddTime(GameObject Launcher, GameObject replisomeObj)
        {
            CharInstanceModel charInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return 0;
            }
            float AddTime = 0;
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.ReplisomeAddLastTime))
            {
                List<EStatusFuncEvent> eventList = GetCurrentStatusFuncEventList(StatusFuncType.ReplisomeAddLastTime, Launcher);
                for (int i = 0; i < eventList.Count; i++)
                {
                    if (!IsExecuteEvent(eventList[i], Launcher))
                    {
                        continue;
                    }
                    // Sums Paramet1 over passing events. For example, 1.5 and 2 give 3.5, and no
                    // passing events give 0.
                    float lastTime = float.Parse(eventList[i].Paramet1, CultureInfo.InvariantCulture);
                    AddTime += lastTime;
                }
            }
            // The ReplisomeAddLastTime trigger events run only when some time was added, and they
            // receive replisomeObj as an extra argument.
            if (AddTime > 0)
            {
                ExcuteStatusTriggerEvent(StatusFuncType.ReplisomeAddLastTime, Launcher, replisomeObj);
            }
            return AddTime;
        }
        
    }
}
