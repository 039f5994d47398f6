/*
 * Evaluates combat status effects on characters. Each method fetches the active status function
 * events of one StatusFuncType from a character and keeps only those that IsExecuteEvent accepts.
 * It then reads the events' string parameters Paramet1 to Paramet4, parsing numbers with the
 * invariant culture and, in many places, writing a default back into an empty field. Some methods
 * return a value that callers apply: a scaled damage figure, an energy-cost reduction, a hide
 * multiplier, a highest percent or a smallest damage cap. Others act directly: they move HP or MP,
 * reflect damage, run counter skills and animations, or add and clear statuses. State shared
 * across calls lives in the event objects themselves and in the per-character CharStatusRes
 * records, whose cooldown timers and trigger flags are read and reset here.
 */
using System;
using System.Globalization;
using UnityEngine;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Entity;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using Random = System.Random;
using System.Linq;

namespace Assets.Scripts.Model.Logic
{
    public partial class Status
    {
        /// <summary>
        /// 连续反击
        /// </summary>
        public static bool DefendSkill(GameObject Recevier, GameObject Launcher, string attackType)
        {
            // Only the first DefendSkill event on the receiver is used. Any further events are
            // ignored, and with none the counter never fires.
            var eventList = GetCurrentStatusFuncEventList(StatusFuncType.DefendSkill, Recevier);
            if (eventList.Count == 0)
            {
                return false;
            }
            var curEvent = eventList[0];
            var clipName = curEvent.Paramet1;
            var skillID = 0;
            // TryParse leaves skillID at 0 when Paramet2 is empty or not numeric, and a skill ID
            // of 0 means no skill is cast further down.
            Int32.TryParse(curEvent.Paramet2, out skillID);
            var Enable = false;
            if (!IsExecuteEvent(curEvent, Recevier))
            {
                return Enable;
            }
            // The default "TRUE" is written into the event itself, so the direction check becomes
            // the setting for this call and for every later call that reads this event.
            if (String.IsNullOrEmpty(curEvent.Paramet3))
            {
                curEvent.Paramet3 = "TRUE";
            }
            var judgeDir = Boolean.Parse(curEvent.Paramet3);
            // A Boss launcher enables the counter whatever its facing. Otherwise, with the
            // direction flag on, the JudgeFoward check must pass; with the flag off the counter is
            // always enabled.
            if (Launcher.GetComponent<CharCtr>() != null && Launcher.GetComponent<CharCtr>().roleEntity != null && Launcher.GetComponent<CharCtr>().roleEntity.Type == CharType.Boss)
            {
                Enable = true;
            }
            else if (judgeDir)
            {
                if (JudgeFoward(Launcher, Recevier, DirectionType.Forward))
                {
                    Enable = true;
                }
            }
            else
            {
                Enable = true;
            }
            if (Enable)
            {

                // Paramet4 filters by attack type using a substring match. When it is empty every
                // attack type passes; otherwise attackType must occur inside it, so "Near,Far"
                // accepts "Near".
                if ((!String.IsNullOrEmpty(curEvent.Paramet4) && curEvent.Paramet4.Contains(attackType)) || String.IsNullOrEmpty(curEvent.Paramet4))
                {
                    var charStatusRes = GetCurrentCharStatusInfo(curEvent, Recevier);
                    if (charStatusRes != null)
                    {
                        // Both the trigger delay and the cooldown must have run down to zero or
                        // below. If either is still positive, the status is only flagged as
                        // triggered and the method falls through to return false.
                        if (charStatusRes.TriggerDelayTime <= 0 && charStatusRes.m_CountCoolingTime <= 0)
                        {
                            // The launcher's forced horizontal movement is cancelled before the
                            // launcher is interrupted, so it does not keep sliding during the
                            // counter.
                            if (Launcher.GetComponent<CharCtr>().GetCharStateParams().MoveState.HaveMoveXState())
                            {
                                Launcher.GetComponent<CharCtr>().CancelForceMove(true, true);
                            }
                            // Non-boss launchers have their current skill ended and are snapped
                            // back to the StandBy animation on layer 0. Bosses keep their skill
                            // and animation.
                            if (Launcher.GetComponent<CharCtr>() != null && Launcher.GetComponent<CharCtr>().roleEntity != null && Launcher.GetComponent<CharCtr>().roleEntity.Type != CharType.Boss)
                            {
                                Launcher.GetComponent<CharSkillCtr>().OnSkillEnds(null, true, false);
                                Launcher.GetComponent<Animator>().Play("StandBy", 0);
                            }
                            // The configured counter clip plays on the receiver whether or not a
                            // skill is cast afterwards.
                            if (!String.IsNullOrEmpty(clipName))
                            {
                                LCharSkillExecutor.Executor(Recevier.GetComponent<CharActionCallBacks>(), Recevier.GetComponent<CharCtr>().m_RoleName, clipName, 0, 1);
                            }
                            var Res = false;

                            // Skill IDs 1 and 2 cast nothing here, so Res stays false. Any other
                            // positive ID is cast through SkillBreak in the receiver's current
                            // facing, unless the receiver is silenced for that skill.
                            if (skillID == 1 || skillID == 2) { }
                            else if (skillID > 0 && !IsSilenceSkill(Recevier, skillID, false))
                            {
                                Res = Recevier.GetComponent<CharSkillCtr>().SkillBreak(skillID, Recevier.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, 0f, false, false, true, 0, false, false);
                                if (Res)
                                {
                                    // The cast skill's clip name is recorded as the receiver's
                                    // current defend skill only when SkillBreak reports success.
                                    var ESkill = LBase.Get<ESkills>(skillID);
                                    Recevier.GetComponent<CharCtr>().GetCharStateParams().m_CurrentDefendSkill = ESkill.ClipName;
                                }
                            }
                            // Whenever the counter fires, the cooldown restarts and the trigger
                            // event runs, even if no skill was cast. The return value therefore
                            // reports only whether a skill was cast, not whether the counter
                            // happened.
                            charStatusRes.m_CountCoolingTime = charStatusRes.GetModel().CountCoolingTime;
                            ExcuteStatusTriggerEvent(StatusFuncType.DefendSkill, Recevier);
                            return Res;
                        }
                        else
                        {
                            charStatusRes.m_isTrigger = true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 被攻击反弹
        /// </summary>
        public static bool TriggerReboundKnife(GameObject Launcher, GameObject Recevier, String type)
        {

            // The rebound status is read from Launcher; Recevier is the character that gets
            // interrupted. Only the first event counts.
            var eventList = GetCurrentStatusFuncEventList(StatusFuncType.ReboundKnife, Launcher);
            if (eventList.Count == 0)
            {
                return false;
            }
            var Res = false;
            if (!IsExecuteEvent(eventList[0], Launcher))
            {
                return Res;
            }
            var clipName = eventList[0].Paramet1;
            // An empty Paramet2 is stored back as "TRUE", which turns the direction check on for
            // later calls too.
            if (String.IsNullOrEmpty(eventList[0].Paramet2))
            {
                eventList[0].Paramet2 = "TRUE";
            }

            var judgeDir = Boolean.Parse(eventList[0].Paramet2);

            // With the direction flag on, the rebound needs JudgeFoward to pass. With the flag
            // off, it is always allowed.
            if (judgeDir)
            {
                if (JudgeFoward(Launcher, Recevier, DirectionType.Forward))
                {
                    Res = true;
                }
            }
            else
            {
                Res = true;
            }
            // The rebound only takes effect for near-range attacks. The returned value reflects
            // only the direction check, so it can be true for other attack types even though
            // nothing was applied.
            if (Res && type == AttackDistanceType.Near.ToString())
            {
                // Only a receiver tagged Player has its skill ended, its forced move cancelled and
                // a reaction clip played. Any other receiver only causes the trigger event to run.
                if (Recevier.tag == "Player")
                {
                    JudgeFoward(Launcher, Recevier, DirectionType.Forward);
                    Recevier.GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);
                    Recevier.GetComponent<CharCtr>().CancelForceMove(true, true);
                    // When no clip is configured, the reaction falls back to "Ukemi".
                    if (string.IsNullOrEmpty(clipName))
                    {
                        clipName = "Ukemi";
                    }
                    Recevier.GetComponent<Animator>().Play(clipName, 0);
                }
                ExcuteStatusTriggerEvent(StatusFuncType.ReboundKnife, Launcher);
            }

            return Res;
        }
        /// <summary>
        /// 获取技能/气力消耗的技能消耗减免
        /// </summary>
        public static float GetSkillEnergyDeratePerent(GameObject Recevier, int currentSkillID)
        {
            float derate = 0f;
            List<EStatusFuncEvent> eventList = new List<EStatusFuncEvent>();
            var funcEventList = GetCurrentStatusFuncEventList(StatusFuncType.SkillEnergyDerate, Recevier.gameObject);

            // Each event chooses which casts it applies to. With Paramet3 true it matches by the
            // cast skill's command ID. Otherwise it matches by Paramet1, where 0 (or an empty
            // value, which is written back as "0") matches every skill.
            foreach (var curEvent in funcEventList)
            {
                if (String.IsNullOrEmpty(curEvent.Paramet1))
                {
                    curEvent.Paramet1 = "0";
                }
                var skillID = Int32.Parse(curEvent.Paramet1);
                var judgeBySkillClass = false;
                Boolean.TryParse(curEvent.Paramet3, out judgeBySkillClass);
                if (judgeBySkillClass)
                {
                    // The current skill is looked up in the receiver's cast list by ID. If it is
                    // not there, the event cannot be classified and is skipped.
                    var currentSkill = Recevier.GetComponent<CharInstanceModel>().RoleStatus.SkillCastList.FirstOrDefault(s => s.SkillID == currentSkillID);
                    if (currentSkill == null)
                    {
                        continue;
                    }
                    var CommandID = currentSkill.CommandID;
                    if (CommandID == 3 || CommandID == 4 || CommandID == 9 || CommandID == 12)//逆月闪|击真电|月天击|海底摇
                    {
                        if (!eventList.Contains(curEvent))
                        {
                            eventList.Add(curEvent);
                        }
                    }
                }
                else
                {
                    if (skillID == currentSkillID || skillID == 0)
                    {
                        eventList.Add(curEvent);
                    }
                }
            }

            var perentList = new List<float>();
            foreach (var curEvent in eventList)
            {
                var charStatusRes = GetCurrentCharStatusInfo(curEvent, Recevier);
                if (charStatusRes != null)
                {
                    if (!IsExecuteEvent(charStatusRes))
                    {
                        continue;
                    }
                    // Paramet2 decides how events stack: additive events are summed together,
                    // while the others each stand as a separate candidate.
                    var isAdditive = false;
                    if (!String.IsNullOrEmpty(curEvent.Paramet2))
                    {
                        isAdditive = Boolean.Parse(curEvent.Paramet2);
                    }

                    if (isAdditive)
                    {
                        derate += charStatusRes.StatusScale.EnergyConsumeDeratePerent;
                    }
                    else
                    {
                        perentList.Add(charStatusRes.StatusScale.EnergyConsumeDeratePerent);
                    }

                }
            }
            // The additive sum joins the list as one candidate, and the largest candidate wins.
            // For example, separate values 0.2 and 0.3 with additive 0.1 and 0.15 give candidates
            // 0.2, 0.3 and 0.25, so the result is 0.3.
            if (derate > 0)
            {
                perentList.Add(derate);
            }

            if (perentList.Count > 0)
            {
                derate = perentList.Max();
            }

            // The reduction is capped at 0.95 however large the candidates are. For example,
            // additive 0.6 plus 0.5 gives 1.1, which is returned as 0.95.
            if (derate > 0.95f)
            {
                derate = 0.95f;
            }

            return derate;
        }
        /// <summary>
        /// Returns a hide multiplier for the launcher's Hide events. It is 1 when the direction
        /// check fails or the launcher has no Hide events. It is a skill-specific Paramet3 value
        /// when the current skill matches an event. Otherwise it is the largest Paramet2 among
        /// executable events.
        /// </summary>
        public static float GetHideEffectPerent(GameObject launcher, GameObject Recevier, int currentSkillID, string attackType, float currentDamage)
        {
            if (!IsJudgeForward(StatusFuncType.Hide, launcher, Recevier))
            {
                return 1f;
            }
            var eventList = GetCurrentStatusFuncEventList(StatusFuncType.Hide, launcher);
            if (eventList.Count == 0)
            {
                return 1f;
            }
            float disperse = 0;
            float threshold = 0;
            var triggerbySkill = false;
            foreach (var curEvent in eventList)
            {
                if (!IsExecuteEvent(curEvent, launcher))
                {
                    continue;
                }
                if (String.IsNullOrEmpty(curEvent.Paramet1))
                {
                    curEvent.Paramet1 = "0";
                }
                // In this first pass, an event only counts if both Paramet2 and Paramet3 are set
                // and non-zero. Events without them can still contribute in the fallback pass.
                if (String.IsNullOrEmpty(curEvent.Paramet2) || curEvent.Paramet2 == "0")
                {
                    continue;
                }
                if (String.IsNullOrEmpty(curEvent.Paramet3) || curEvent.Paramet3 == "0")
                {
                    continue;
                }
                if (String.IsNullOrEmpty(curEvent.Paramet4))
                {
                    curEvent.Paramet4 = "0";
                }
                var skillID = Int32.Parse(curEvent.Paramet1);
                var disperseEnergyPerent = Single.Parse(curEvent.Paramet2, CultureInfo.InvariantCulture);
                var disperseHPPerent = Single.Parse(curEvent.Paramet3, CultureInfo.InvariantCulture);
                if (threshold < Single.Parse(curEvent.Paramet4, CultureInfo.InvariantCulture))
                {
                    threshold = Single.Parse(curEvent.Paramet4, CultureInfo.InvariantCulture);
                }
                disperse = disperseEnergyPerent;
                // A positive Paramet1 equal to the cast skill stops the search and selects that
                // event's Paramet3. Values taken from earlier events in the loop are discarded.
                if (skillID > 0 && currentSkillID == skillID)
                {
                    disperse = disperseHPPerent;
                    triggerbySkill = true;
                    break;
                }
            }
            // When no skill matched, the result is the largest Paramet2 among executable events.
            // For example, events with 0.5 and 0.8 give 0.8. If no event is executable, the result
            // is 0.
            if (!triggerbySkill)
            {
                disperse = 0f;
                foreach (var curEvent in eventList)
                {
                    if (!IsExecuteEvent(curEvent, launcher))
                    {
                        continue;
                    }
                    // An empty or "0" Paramet2 is written back as "1". Later first passes will
                    // then treat that event as having an energy value of 1.
                    if (String.IsNullOrEmpty(curEvent.Paramet2) || curEvent.Paramet2 == "0")
                    {
                        curEvent.Paramet2 = "1";
                    }
                    var eventDisperse = Single.Parse(curEvent.Paramet2, CultureInfo.InvariantCulture);
                    if (disperse < eventDisperse)
                    {
                        disperse = eventDisperse;
                    }
                }
            }
            return disperse;
        }

        /// <summary>
        /// Removes the launcher's Hide status after an attack, unless a damage-reduction rule on
        /// the launcher lets small hits through. A hit passes only if its absolute damage stays at
        /// or below the largest Paramet4 threshold.
        /// </summary>
        public static void ClearHideStatus(GameObject launcher, GameObject Recevier, string attackType, float currentDamage)
        {
            if (!IsJudgeForward(StatusFuncType.Hide, launcher, Recevier))
            {
                return;
            }
            var eventList = GetCurrentStatusFuncEventList(StatusFuncType.Hide, launcher);
            if (eventList.Count == 0)
            {
                return;
            }

            bool allow = false;
            float threshold = 0;
            // allow becomes true if any Hide event is executable, and threshold keeps the largest
            // Paramet4 among those events, with an empty value stored as "0".
            foreach (var curEvent in eventList)
            {
                if (!IsExecuteEvent(curEvent, launcher))
                {
                    continue;
                }
                allow = true;
                if (String.IsNullOrEmpty(curEvent.Paramet4))
                {
                    curEvent.Paramet4 = "0";
                }
                if (threshold < Single.Parse(curEvent.Paramet4, CultureInfo.InvariantCulture))
                {
                    threshold = Single.Parse(curEvent.Paramet4, CultureInfo.InvariantCulture);
                }
            }
            if (allow)
            {
                float acceptLossLifeNowDamageReductionPerent = 0;
                // Scans Hide events attached to DamageAdd status records whose PassiveSkillID is
                // 0. It sums their negative Paramet2 amounts when Paramet1 equals the attack type
                // or is empty or "None".
                List<CharStatusRes> charStatusResDamageAddCanJudgeList = GetCharStatusInfo(StatusFuncType.DamageAdd, launcher);
                for (int i = 0; i < charStatusResDamageAddCanJudgeList.Count; i++)
                {
                    if (charStatusResDamageAddCanJudgeList[i].PassiveSkillID == 0)
                    {
                        var statusFuncEventForInterrupt = charStatusResDamageAddCanJudgeList[i].statusFuncEventList[StatusFuncType.Hide];
                        foreach (var curEvent in statusFuncEventForInterrupt)
                        {
                            if (!IsExecuteEvent(curEvent, launcher))
                            {
                                continue;
                            }
                            var typeParam = curEvent.Paramet1;
                            if (String.IsNullOrEmpty(typeParam))
                            {
                                typeParam = "None";
                            }

                            if (String.IsNullOrEmpty(curEvent.Paramet2))
                            {
                                curEvent.Paramet2 = "0";
                            }

                            var amount = Single.Parse(curEvent.Paramet2, CultureInfo.InvariantCulture);
                            if (attackType == typeParam || typeParam == "None")
                            {
                                if (amount < 0)
                                {
                                    acceptLossLifeNowDamageReductionPerent += amount;
                                }

                            }
                        }

                    }
                }
                // When such a reduction exists, Hide survives hits whose absolute damage does not
                // exceed the threshold. For example, with a threshold of 50, a hit of 30 keeps
                // Hide and a hit of 80 clears it. Without a reduction, every hit clears Hide.
                if (Mathf.Abs(acceptLossLifeNowDamageReductionPerent) > 0)
                {
                    if (Mathf.Abs(currentDamage) > threshold)
                    {
                        ClearCurrentStatusFuncEventList(StatusFuncType.Hide, launcher);
                    }
                }
                else
                {
                    ClearCurrentStatusFuncEventList(StatusFuncType.Hide, launcher);
                }
            }
        }
        /// <summary>
        /// 吸取生命值/伤害
        /// </summary>
        public static void TriggerStealEffect(StatusFuncType type, GameObject Launcher, GameObject Recevier, float attackValue)
        {

            if (!IsJudgeForward(type, Launcher, Recevier))
            {
                return;
            }
            var eventList = GetCurrentStatusFuncEventList(type, Launcher);
            if (eventList.Count == 0)
            {
                return;
            }

            float percent = 0;
            // The Paramet1 percentages of all executable events are added together. For example,
            // 0.1 and 0.15 give 0.25. An empty Paramet1 is written back as "0".
            foreach (var curEvent in eventList)
            {
                if (!IsExecuteEvent(curEvent, Launcher))
                {
                    continue;
                }
                if (String.IsNullOrEmpty(curEvent.Paramet1))
                {
                    curEvent.Paramet1 = "0";
                }
                percent += Single.Parse(curEvent.Paramet1, CultureInfo.InvariantCulture);
            }

            if (percent == 0)
            {
                return;
            }

            CharInstanceModel RecCharInstanceModel = Recevier.GetComponent<CharInstanceModel>();
            CharInstanceModel LauCharInstanceModel = Launcher.GetComponent<CharInstanceModel>();

            // The stolen amount is always positive. For example, an attack value of -400 with a
            // percent of 0.25 gives 100.
            attackValue = attackValue * percent;
            attackValue = Mathf.Abs(attackValue);

            switch (type)
            {
                case StatusFuncType.StealHP:
                    // HP is moved as a truncated integer: the receiver loses exactly what the
                    // launcher gains, and the number is shown at the launcher's position.
                    RecCharInstanceModel.RoleStatus.AddCurHP(-(int)attackValue);
                    LauCharInstanceModel.RoleStatus.AddCurHP((int)attackValue);
                    SkillEventsAct.HpFace(3, Launcher.transform.position, (int)attackValue, false);
                    break;
                case StatusFuncType.StealMP:
                    RecCharInstanceModel.RoleStatus.CurMP -= attackValue;
                    GameObject LoseMpLabe = GameObject.Find("LoseMpLabe");
                    // The MP-loss label is only updated for steals above 2, and its ShowTime is
                    // reset to 0.
                    if (LoseMpLabe != null && attackValue > 2)
                    {
                        LoseMpLabe.gameObject.GetComponent<UILabel>().text = "-" + attackValue.ToString("f0");
                        LoseMpLabe.GetComponent<LoseMpLabeCtr>().ShowTime = 0;
                        // The object reached by fixed child indexes under UIGlobCtr has its colour
                        // and alpha tweens reset and restarted.
                        GameObject Mp = UIGlobCtr.Instance.gameObject.transform.GetChild(1).GetChild(10).GetChild(0).gameObject;
                        Mp.GetComponent<TweenColor>().ResetToBeginning();
                        Mp.GetComponent<TweenColor>().enabled = true;
                        Mp.GetComponent<TweenAlpha>().ResetToBeginning();
                        Mp.GetComponent<TweenAlpha>().enabled = true;

                    }

                    // The receiver's MP is clamped to 0 only after the subtraction, yet the
                    // launcher still gains the full amount, capped at its EnergyLimit. For
                    // example, a receiver with 30 MP robbed of 50 ends at 0, while the launcher
                    // gains 50.
                    RecCharInstanceModel.RoleStatus.CurMP = Mathf.Max(0, (float)RecCharInstanceModel.RoleStatus.CurMP);
                    LauCharInstanceModel.RoleStatus.CurMP += attackValue;
                    LauCharInstanceModel.RoleStatus.CurMP = Mathf.Min(LauCharInstanceModel.RoleStatus.FightAttribute.EnergyLimit, (float)LauCharInstanceModel.RoleStatus.CurMP);
                    break;
            }
            // The visual effect uses the first event and its status record, whether or not that
            // event was the one that executed.
            var charStatusRes = GetCurrentCharStatusInfo(eventList[0], Launcher);
            PlayStatusEffect(Launcher, eventList[0].Paramet2, charStatusRes.MoldeID, charStatusRes.effPositionType, charStatusRes.m_AddBufferCount, false);
        }
        public static void TriggerRebound(GameObject Launcher, GameObject Recevier, String type)
        {

            // The Rebound status belongs to Recevier, so Recevier is passed first to the direction
            // check and is the character whose events are read.
            if (!IsJudgeForward(StatusFuncType.Rebound, Recevier, Launcher))
            {
                return;
            }
            var eventList = GetCurrentStatusFuncEventList(StatusFuncType.Rebound, Recevier);
            if (eventList.Count == 0)
            {
                return;
            }

            float value = 0;
            foreach (var curEvent in eventList)
            {
                if (!IsExecuteEvent(curEvent, Recevier))
                {
                    continue;
                }
                if (String.IsNullOrEmpty(curEvent.Paramet1))
                {
                    curEvent.Paramet1 = "0";
                }
                var useWeaponAttack = false;
                Boolean.TryParse(curEvent.Paramet3, out useWeaponAttack);
                // Paramet3 true reflects the receiver's weapon attack value and bypasses the
                // Paramet2 attack-type filter. An empty weapon slot adds nothing.
                if (useWeaponAttack)
                {
                    var roleEquipment = Recevier.GetComponent<CharInstanceModel>().RoleStatus.EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.Weapon);
                    if (roleEquipment != null)
                        value += roleEquipment.GetAttackValue();
                }
                else
                {
                    // Outside weapon mode, Paramet2 filters by attack type through a substring
                    // match, and an empty value accepts every type. Paramet1 amounts of passing
                    // events are summed.
                    if (String.IsNullOrEmpty(curEvent.Paramet2) || curEvent.Paramet2.Contains(type))
                    {
                        value += Single.Parse(curEvent.Paramet1, CultureInfo.InvariantCulture);
                    }
                }
            }
            // A total of zero skips everything, including the invincibility check and the damage
            // number.
            if (value == 0)
            {
                return;
            }

            CharInstanceModel LauCharInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            // An invincible launcher takes no reflected damage.
            if (LauCharInstanceModel.IsHaveCurrentStatus(StatusFuncType.Invincible))
            {
                return;
            }
            CharPartCtr[] loadCharPart = Launcher.GetComponentsInChildren<CharPartCtr>();
            // If the launcher has a CharPartCtr child with a positive CurrentScale, the damage
            // number appears at the first such part; otherwise it appears at the launcher. The HP
            // loss is the same truncated integer in both cases.
            if (loadCharPart != null && (loadCharPart.Length > 0 & loadCharPart.Any(p => p.CurrentScale > 0)))
            {
                CharPartCtr SelectPart = loadCharPart.First(p => p.CurrentScale > 0);
                LauCharInstanceModel.RoleStatus.AddCurHP(-(int)value);
                SkillEventsAct.HpFace(1, SelectPart.gameObject.transform.position, (int)(-value), (Launcher.tag == "Player") ? true : false);
            }
            else
            {
                LauCharInstanceModel.RoleStatus.AddCurHP(-(int)value);
                SkillEventsAct.HpFace(1, Launcher.transform.position, (int)(-value), (Launcher.tag == "Player") ? true : false);
            }


        }
        /// <summary>
        /// Raises outgoing damage using the launcher's DamageAdd and DamageAddBaseOnArmorType
        /// events. Damage is returned unchanged only when both direction checks fail.
        /// </summary>
        public static int TriggerDamageAdd(GameObject Launcher, GameObject Recevier, int damage, int skillID)
        {
            if (!IsJudgeForward(StatusFuncType.DamageAdd, Launcher, Recevier) &&
                !IsJudgeForward(StatusFuncType.DamageAddBaseOnArmorType, Launcher, Recevier))
            {
                return damage;
            }
            float percent = 0;
            int finallyDam = damage;
            float percentarmor = 0;
            CharInstanceModel LauCharInstanceModel = Launcher.GetComponent<CharInstanceModel>();
            if (LauCharInstanceModel != null)
            {
                if (LauCharInstanceModel.IsHaveCurrentStatus(StatusFuncType.DamageAdd))
                {
                    var eventList = GetCurrentStatusFuncEventList(StatusFuncType.DamageAdd, Launcher);
                    foreach (var curEvent in eventList)
                    {
                        if (!IsExecuteEvent(curEvent, Launcher))
                        {
                            continue;
                        }
                        CharStatusRes charStatusRes = GetCurrentCharStatusInfo(curEvent, Launcher);
                        var typeParam = curEvent.Paramet1;
                        if (String.IsNullOrEmpty(typeParam))
                        {
                            typeParam = "0";
                        }
                        if (String.IsNullOrEmpty(curEvent.Paramet2))
                        {
                            curEvent.Paramet2 = "0";
                        }
                        var amount = Single.Parse(curEvent.Paramet2, CultureInfo.InvariantCulture);
                        var eventSkillID = Int32.Parse(typeParam);
                        // Paramet1 is a skill filter in which 0 (or empty) matches every skill.
                        // Only positive amounts count here, each multiplied by the status's stack
                        // count; for example, 0.1 with 3 stacks adds 0.3.
                        if (eventSkillID == 0 || skillID == eventSkillID)
                        {
                            if (amount > 0)
                            {
                                percent += amount * charStatusRes.m_AddBufferCount;
                            }
                        }
                    }
                }
                if (LauCharInstanceModel.IsHaveCurrentStatus(StatusFuncType.DamageAddBaseOnArmorType))
                {
                    List<EStatusFuncEvent> badDoubleHurtList = GetCurrentStatusFuncEventList(StatusFuncType.DamageAddBaseOnArmorType, Launcher);
                    for (int i = 0; i < badDoubleHurtList.Count; i++)
                    {
                        EStatusFuncEvent tempBadDoubleHurtList = badDoubleHurtList[i];
                        var armorTypeParam = tempBadDoubleHurtList.Paramet1;
                        // Armor-type events compare Paramet1 with the name of the receiver's armor
                        // type. An empty value or "0" matches every armor type.
                        var amoutParam = Single.Parse(tempBadDoubleHurtList.Paramet2, CultureInfo.InvariantCulture);
                        var targetArmorType = Recevier.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.ArmorType
                            .ToString();
                        if (String.IsNullOrEmpty(armorTypeParam) || armorTypeParam == "0" || armorTypeParam == targetArmorType)
                        {
                            percentarmor += amoutParam;
                        }
                    }
                }
            }

            percent += percentarmor;
            // The bonus is added as a truncated integer share of the damage. For example, 100
            // damage with a percent of 0.4 plus an armor percent of 0.1 gives 100 + 50 = 150.
            finallyDam = finallyDam + (int)(finallyDam * percent);
            return finallyDam;
        }
        /// <summary>
        /// Lowers incoming damage using the receiver's DamageAdd events with negative amounts,
        /// which are the counterpart of the positive amounts read by TriggerDamageAdd. The
        /// direction check passes the receiver first.
        /// </summary>
        public static int TriggerDamageDrate(GameObject Launcher, GameObject Recevier, int damage, int skillID)
        {

            if (!IsJudgeForward(StatusFuncType.DamageAdd, Recevier, Launcher))
            {
                return damage;
            }
            float percent = 0;
            int finallyDam = damage;
            CharInstanceModel LauCharInstanceModel = Recevier.GetComponent<CharInstanceModel>();
            if (LauCharInstanceModel != null)
            {
                if (LauCharInstanceModel.IsHaveCurrentStatus(StatusFuncType.DamageAdd))
                {
                    var eventList = GetCurrentStatusFuncEventList(StatusFuncType.DamageAdd, Recevier);
                    foreach (var curEvent in eventList)
                    {
                        if (!IsExecuteEvent(curEvent, Recevier))
                        {
                            continue;
                        }
                        CharStatusRes charStatusRes = GetCurrentCharStatusInfo(curEvent, Recevier);
                        var typeParam = curEvent.Paramet1;
                        // Here "None" also counts as 0 and matches every skill, because
                        // Int32.Parse would reject it.
                        if (String.IsNullOrEmpty(typeParam) || typeParam == "None")
                        {
                            typeParam = "0";
                        }
                        if (String.IsNullOrEmpty(curEvent.Paramet2))
                        {
                            curEvent.Paramet2 = "0";
                        }
                        var amount = Single.Parse(curEvent.Paramet2, CultureInfo.InvariantCulture);
                        var eventSkillID = Int32.Parse(typeParam);
                        if (eventSkillID == 0 || skillID == eventSkillID)
                        {
                            // Only negative amounts count, each scaled by the stack count. For
                            // example, -0.1 with 2 stacks adds -0.2.
                            if (amount < 0)
                            {
                                percent += amount * charStatusRes.m_AddBufferCount;
                            }
                        }
                    }
                }

            }
            // Since only negative amounts add up, this check limits the reduction to 99%. For
            // example, a percent of -1.2 becomes -0.99, so 1000 damage becomes 1000 + (int)(-990)
            // = 10.
            if (Mathf.Abs(percent) > 0.99f)
            {
                percent = -0.99f;
            }
            finallyDam = finallyDam + (int)(finallyDam * percent);
            return finallyDam;
        }
        /// <summary>
        /// 根据类型查询
        /// </summary>
        public static float GetMaxPercent(GameObject Launcher, StatusFuncType type)
        {
            // Because percent starts at 0, a negative or missing value is never returned, and a
            // Paramet1 that cannot be parsed counts as 0.
            float percent = 0;
            var eventList = GetCurrentStatusFuncEventList(type, Launcher);
            foreach (var curEvent in eventList)
            {
                if (!IsExecuteEvent(curEvent, Launcher))
                {
                    continue;
                }
                float eventPercent = 0;
                Single.TryParse(curEvent.Paramet1, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out eventPercent);
                percent = Math.Max(percent, eventPercent);
            }
            return percent;
        }
        public static int GetMaxDamage(GameObject Launcher, GameObject Recevier)
        {
            // Finds the smallest Paramet1 cap among executable events, with 0 meaning not yet set.
            // For example, caps of 500 and 300 give 300, and 0 followed by 400 gives 400. The
            // result is 0 when no event applies.
            int damage = 0;
            var eventList = GetCurrentStatusFuncEventList(StatusFuncType.MaxDamage, Launcher);
            foreach (var curEvent in eventList)
            {
                if (!IsExecuteEvent(curEvent, Launcher))
                {
                    continue;
                }
                if (String.IsNullOrEmpty(curEvent.Paramet1))
                {
                    curEvent.Paramet1 = "0";
                }
                var eventMaxDamage = Int32.Parse(curEvent.Paramet1);
                if (damage > eventMaxDamage || damage == 0)
                {
                    damage = eventMaxDamage;
                }
            }
            return damage;
        }

        /// <summary>
        /// Grants the receiver a status while its HP is low and removes it once HP recovers. Only
        /// the first LifeRebound status record and its first executable event are used.
        /// </summary>
        public static void TriggerLifeRebound(GameObject recevier)
        {
            CharInstanceModel charInstanceModel = recevier.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                return;
            }

            List<CharStatusRes> charStatusResBadDoubleHurtList = GetCharStatusInfo(StatusFuncType.LifeRebound, recevier);
            if (charStatusResBadDoubleHurtList.Count > 0)
            {
                CharStatusRes charStatusResBadDoubleHurt = charStatusResBadDoubleHurtList[0];
                EStatusFuncEvent badDoubleHurtList = null;
                var statusFuncEventBadDoubleHurt = charStatusResBadDoubleHurt.statusFuncEventList[StatusFuncType.LifeRebound];
                foreach (var curEvent in statusFuncEventBadDoubleHurt)
                {
                    if (!IsExecuteEvent(curEvent, recevier))
                    {
                        continue;
                    }
                    badDoubleHurtList = curEvent;
                    break;

                }
                if (badDoubleHurtList == null)
                {
                    return;
                }

                if (!IsExecuteEvent(badDoubleHurtList, recevier))
                {
                    return;
                }

                // Empty parameters are written back as "0". Paramet1 is the HP fraction threshold
                // and Paramet2 is the ID of the status to grant.
                if (String.IsNullOrEmpty(badDoubleHurtList.Paramet1))
                {
                    badDoubleHurtList.Paramet1 = "0";
                }
                if (String.IsNullOrEmpty(badDoubleHurtList.Paramet2))
                {
                    badDoubleHurtList.Paramet2 = "0";
                }

                float hpLTpercent = Single.Parse(badDoubleHurtList.Paramet1, CultureInfo.InvariantCulture);
                int returnStatusID = Int32.Parse(badDoubleHurtList.Paramet2);

                // For example, with a LifeLimit of 1000 and a Paramet1 of 0.3, HP below 300 takes
                // this branch.
                if (charInstanceModel.RoleStatus.CurHP < charInstanceModel.RoleStatus.FightAttribute.LifeLimit * hpLTpercent)
                {
                    // While the cooldown runs, low HP adds nothing and leaves any already granted
                    // status in place. Each grant restarts the cooldown.
                    if (charStatusResBadDoubleHurt.m_CountCoolingTime <= 0)
                    {
                        Status.AddStatusToChar(recevier, recevier, returnStatusID, 0, 0);
                        charStatusResBadDoubleHurt.m_CountCoolingTime = charStatusResBadDoubleHurt.GetModel().CountCoolingTime;
                    }
                }
                else
                {
                    // At or above the threshold, the granted status is removed, so it only
                    // persists while HP stays low.
                    ClearCurrentStatus(returnStatusID, recevier);
                }
            }

        }
    }
}
