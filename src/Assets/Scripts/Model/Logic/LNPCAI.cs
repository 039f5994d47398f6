/*
 * Drives NPC behaviour each tick. The main entry point refreshes every action, moves the fight
 * phase by health, then picks, interrupts or resumes auto actions by execution level and random
 * weight. The guided entry point instead takes action type names from a '|'-separated string,
 * using one name each time the current action ends. Both go through SwitchAction, which sets
 * collider and controller mode for fight or non-fight actions and moves CurrentAction into
 * PreviousAction. A fight phase change replaces the Fight action in ActionList with a new one
 * built from that phase's skills.
 */
using DG.Tweening;
using Assets.Scripts.Model.Entity;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// NPC的行为选择、切换与战斗阶段逻辑
    /// </summary>
    public class LNPCAI
    {
        /// <summary>
        /// NPC行为状态机
        /// </summary>
        /// <param name="npcModel"></param>
        public static void ActionExcute(IMNPC npcModel)
        {
            // Every action's UpdateAction runs first, so the CanAction checks later in this tick
            // see refreshed state.
            foreach (NPCAction item in npcModel.ActionList)
            {
                item.UpdateAction();
            }

            // The fight phase is chosen before the sleep and gravity check, so health-based phase
            // changes still happen then; a change clears CurrentAction, which sends this tick into
            // the null branch.
            ChooseFightStep(npcModel);

            if (npcModel.AICtr.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_bSleepStatus
            || npcModel.AICtr.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_IsGravity)
            {
                // While asleep or under gravity, no action is picked or run this tick.
                return;
            }

            if (npcModel.CurrentAction == null)//上一次的行为结束后的再次搜寻
            {
                FindAndSwitchAction(npcModel);
            }
            else if (npcModel.CurrentAction.State == NPCActionState.Break)//自动行为打断后
            {
                // With level None, any auto action above None may take over; the broken action
                // itself is only picked again if nothing else qualifies.
                NPCAction canUpLevelAction = FindCanActionByUpLevel(npcModel.ActionList.Where(c => c.IsAuto).ToList(), NPCActionExcuteLevel.None, npcModel.CurrentAction);
                if (canUpLevelAction != null)
                {
                    SwitchAction(npcModel, canUpLevelAction);
                }
                else
                {
                    FindAndSwitchAction(npcModel);
                }
            }
            else if (npcModel.CurrentAction.State == NPCActionState.End)//行为结束后，看是否应该播放之前的行为
            {
                // A Break followed by End resumes the interrupted action: it is set back to Run
                // and switched in with init false, so its progress is kept.
                if (npcModel.PreviousAction != null && npcModel.PreviousAction.State == NPCActionState.Break)
                {
                    npcModel.PreviousAction.State = NPCActionState.Run;
                    SwitchAction(npcModel, npcModel.PreviousAction, false);
                    // SwitchAction has just stored the ended action as PreviousAction; clearing it
                    // keeps the ended action from being resumed.
                    npcModel.PreviousAction = null;
                }
                else
                {
                    FindAndSwitchAction(npcModel);
                }
            }
            else if (npcModel.CurrentAction.State == NPCActionState.Run)//非自动行为可以打断自动行为
            {
                // Only auto actions of a strictly higher level than the running one can interrupt
                // it, and the running action is never its own candidate.
                NPCAction canUpLevelAction = FindCanActionByUpLevel(npcModel.ActionList.Where(c => c.IsAuto).ToList(), npcModel.CurrentAction.ExcuteLevel, npcModel.CurrentAction);
                if (canUpLevelAction != null)
                {
                    // The replacement is not switched in here; if BreakAction leaves the action in
                    // Break, the Break branch picks one on a later tick.
                    npcModel.CurrentAction.BreakAction();
                }

                // The state is checked again because BreakAction may have just changed it.
                if (npcModel.CurrentAction.State != NPCActionState.Break)
                {
                    npcModel.CurrentAction.Action(npcModel);
                }
            }
        }

        /// <summary>
        /// 触发模式下和动画播放模式下
        /// </summary>
        /// <param name="npcModel"></param>
        /// <param name="actionGuide"></param>
        public static void ActionExcute(IMNPC npcModel, ref string actionGuide)
        {
            // Unlike the main entry point, no fight phase or sleep and gravity check runs here.
            foreach (NPCAction item in npcModel.ActionList)
            {
                item.UpdateAction();
            }

            //如果运行状态落后于命令，就立刻切换到命令模式
            if (npcModel.CurrentAction == null)
            {
                FindAndSwitchAction(npcModel, ref actionGuide);
            }
            else if (npcModel.CurrentAction.State == NPCActionState.End)
            {
                FindAndSwitchAction(npcModel, ref actionGuide);
            }
            else
            {
                // Any state other than End, Break included, keeps running the current action.
                npcModel.CurrentAction.Action(npcModel);
            }
        }

        /// <summary>
        /// 找到新行为并切换为当前行为
        /// </summary>
        private static void FindAndSwitchAction(IMNPC npcModel, ref string actionGuide)
        {
            //没有可执行的非自动行为，如果有现在行为play回上一个行为
            if (string.IsNullOrEmpty(actionGuide))
            {
                // An empty guide ends the scripted sequence: hand control is given back, movement
                // stops and the animator state is reset to Unknown.
                if (npcModel.AICtr.AfterHandIsAIControl)
                {
                    npcModel.AICtr.CancelHandControl(false);//还原手动控制
                }
                npcModel.AICtr.GetComponent<Rigidbody>().velocity = Vector3.zero;
                if (npcModel.AICtr.AfterStoryActionAutoToStandby)
                {
                    npcModel.AICtr.ForcePlayMotion(NPCAnimatorState.NPCStandBy.ToString(), NPCAnimatorState.NPCStandBy);
                }
                npcModel.NPCAnimatorState = NPCAnimatorState.Unknown;
            }
            else
            {
                // The first '|' segment is parsed as an NPCActionType name, and Enum.Parse throws
                // if it matches none. For example, "A|B" switches to A and leaves "B".
                NPCActionType nextActionType = (NPCActionType)System.Enum.Parse(typeof(NPCActionType), actionGuide.Split('|')[0]);
                // If no action has that type, SwitchAction gets null and does nothing, but the
                // name is still used up.
                NPCAction action = npcModel.ActionList.FirstOrDefault(c => c.Type == nextActionType);
                SwitchAction(npcModel, action);
                if (actionGuide.IndexOf('|') != -1)
                {
                    actionGuide = actionGuide.Substring(actionGuide.IndexOf('|') + 1);
                }
                else
                {
                    actionGuide = string.Empty;
                }
            }
        }

        /// <summary>
        /// 找到可以运行的自动行为，最差也要有一个默认行为
        /// </summary>
        /// <param name="npcModel"></param>
        private static void FindAndSwitchAction(IMNPC npcModel)
        {
            // Runs when there is no current action or it has ended or broken; if no auto action
            // qualifies, nothing switches.
            NPCAction nextAction = FindCanActionByUpLevel(npcModel.ActionList.Where(c => c.IsAuto).ToList(), NPCActionExcuteLevel.None, npcModel.CurrentAction);
            SwitchAction(npcModel, nextAction);
        }

        private static void SwitchAction(IMNPC npcModel, NPCAction action, bool init = true)
        {
            // A null action leaves CurrentAction and PreviousAction unchanged.
            if (action == null)
            {
                return;
            }

            CharCtr charCtr = action.GetCharCtr();
            // Non-fight actions put the character in drama control and ignore character colliders;
            // the reset inside the IsStatic check runs only when leaving non-static mode.
            if (action.Type != NPCActionType.Fight)
            {
                charCtr.IgnoreCharColliderList.Clear();
                charCtr.IgnoreCharCollider(float.MaxValue);
                if (!charCtr.IsStatic)
                {
                    charCtr.IsStatic = true;
                    charCtr.GetCharStateParams().m_IsDisable = false;
                    charCtr.GetCharStateParams().m_DisableLastTime = 0f;
                    charCtr.GetCharStateParams().SetMoving(MoveType.None);
                    action.Self.GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);
                    action.Self.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                    action.SelfAICtr.ForcePlayMotion(NPCAnimatorState.NPCStandBy.ToString(), NPCAnimatorState.NPCStandBy, 0f);
                    action.Self.GetComponent<Animator>().speed = 1f;
                }
                charCtr.ChangeToDramaController(false);
            }
            else
            {
                // Fight actions restore character collisions unless the role entity asks to ignore
                // them, then hand movement back to the character's own controller.
                if (!charCtr.roleEntity.IgnoreCharCollider)
                {
                    charCtr.CancelIgnoreCharCollider();
                }
                charCtr.ChangeToSelfController(false);
            }

            // PreviousAction receives the outgoing action, which the End branch may later resume
            // if it is in Break.
            npcModel.PreviousAction = npcModel.CurrentAction;
            npcModel.CurrentAction = action;
            // init is false only when resuming a broken action.
            if (init)
            {
                npcModel.CurrentAction.Init();
            }
            npcModel.CurrentAction.Action(npcModel);
        }

        private static NPCAction FindCanActionByUpLevel(List<NPCAction> list, NPCActionExcuteLevel level, NPCAction currentAction)
        {
            // Candidates are strictly above level and not the current action, sorted highest level
            // first.
            var matchList = list.Where(c => c.ExcuteLevel > level && c != currentAction).OrderByDescending(c => c.ExcuteLevel).ToList();
            List<NPCAction> rightActionList = new List<NPCAction>();
            // Starting at Basis means an executable candidate below Basis stops the loop at once.
            // After that, equal-level executable ones are gathered and the first lower one ends
            // the search; non-executable ones are skipped without stopping it. Executable levels
            // [3, 3, 2] keep both 3s.
            var maxLevel = NPCActionExcuteLevel.Basis;
            //找出最高级的可执行行为
            foreach (NPCAction item in matchList)
            {
                if (item.CanAction())
                {
                    if (item.ExcuteLevel < maxLevel)//一旦低于当前优先级答案就出来了
                    {
                        break;
                    }

                    maxLevel = item.ExcuteLevel;
                    rightActionList.Add(item);
                }
            }

            // The current action is a fallback only when nothing else qualified, it is in the
            // list, it is above level and it can still act.
            if (rightActionList.Count == 0 && currentAction != null && list.Contains(currentAction) && currentAction.ExcuteLevel > level && currentAction.CanAction())
            {
                rightActionList.Add(currentAction);
            }
            return ChooseWithWeight(rightActionList);
        }

        private static NPCAction ChooseWithWeight(List<NPCAction> actionList)
        {
            if (actionList.Count == 0)
            {
                return null;
            }

            List<NPCWeightActionType> typeWeight = new List<NPCWeightActionType>();
            foreach (var item in actionList)
            {
                // Each action adds ExcuteWeight entries, so a weight of 0 or less adds none.
                // Weights 3 and 1 give 4 entries, and the first action is picked about 3 times in
                // 4.
                for (int i = 0; i < item.ExcuteWeight; i++)
                {
                    typeWeight.Add(new NPCWeightActionType() { ActionType = item.Type, RandomValue = System.Guid.NewGuid() });
                }
            }

            // All weights are zero or negative.
            if (typeWeight.Count == 0)
            {
                return null;
            }

            // Entries are shuffled by random GUID and then one is taken at a random index. An
            // entry holds only a type, so the first action of that type in the list is returned.
            typeWeight = typeWeight.OrderBy(c => c.RandomValue).ToList();
            int randomValue = Random.Range(0, typeWeight.Count);
            NPCAction action = actionList.FirstOrDefault(c => c.Type == typeWeight[randomValue].ActionType);
            return action;
        }

        //敌人战斗行为模式的转移，进入新的战斗模式时，打开跳过血量足够的时间（如果NPC自身碰撞有问题，会由于打不到人再也不能进入第二个战斗行为模式）
        private static void ChooseFightStep(IMNPC npcModel)
        {
            var aiCtr = npcModel.AICtr;
            if (npcModel.FightActionModel == null)
            {
                return;
            }

            int curHp = aiCtr.GetComponent<CharInstanceModel>().RoleStatus.CurHP;
            int limitHp = aiCtr.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.LifeLimit;
            // A phase matches when curHp lies inclusively between MinHP and MaxHP times the life
            // limit, and the first match in list order wins. With limit 1000, MinHP 0.5 and MaxHP
            // 1, the range is 500 to 1000.
            ECharFightActionStep targetStep = npcModel.FightActionStepList.FirstOrDefault(c => curHp >= c.MinHP * limitHp && curHp <= c.MaxHP * limitHp);
            if (targetStep == null)
            {
                Debug.Log("没找到角色" + aiCtr.gameObject.name + "的战斗行为，因为血量阶段不匹配！");
                return;
            }

            //1.如果在一个战斗阶段，直接跳出
            if (targetStep.ID == npcModel.CurrentFightStepID)
            {
                // CurrentTime counts down the transition window. When it reaches zero,
                // FightAttribute is recalculated, which replaces the one that got the Tolerance
                // bonus at the transition.
                if (npcModel.CurrentTime > 0)
                {
                    npcModel.CurrentTime -= Time.deltaTime;
                    npcModel.CurrentTime = Mathf.Max(0, npcModel.CurrentTime);
                    if (npcModel.CurrentTime == 0)
                    {
                        var charRoleStatus = aiCtr.GetComponent<CharInstanceModel>().RoleStatus;
                        charRoleStatus.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(charRoleStatus, aiCtr.GetComponent<CharInstanceModel>(), 0);
                    }
                }
                return;
            }
            //2.找到之前战斗行为模式和当前战斗模式的转移方式
            if (aiCtr.GetComponent<CharCtr>().GetCharStateParams().m_InSkill)
            {
                // The phase change waits while the NPC is in a skill and is tried again every
                // tick.
                return;
            }
            var preStep = npcModel.FightActionStepList.FirstOrDefault(c => c.ID == npcModel.CurrentFightStepID);
            //3.根据转移行为，当做单行为来使用，跳转完成后清除该行为
            if (preStep.TransitionTime > 0)
            {
                npcModel.CurrentTime = preStep.TransitionTime;
                aiCtr.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Tolerance += 10000;
                var newStatus = new CharStatusRes();
                // The event's OwnerID uses this new status ID, which links the event to the
                // status.
                newStatus.MoldeID = Status.GetNewStatusID(aiCtr.gameObject);
                newStatus.m_AddBufferCount = 1;
                newStatus.m_CurLastTime = preStep.TransitionTime;
                newStatus.SuccessScale = 100;
                newStatus.MaxTriggerLayer = 1;
                newStatus.statusFuncEventList = new Dictionary<StatusFuncType, List<EStatusFuncEvent>>();
                var newEvent = new EStatusFuncEvent
                {
                    OwnerID = newStatus.MoldeID,
                    EventName = StatusFuncType.DamageAdd,
                    Paramet1 = "0",
                    Paramet2 = "-0.99"
                };
                var events = new List<EStatusFuncEvent> { newEvent };
                newStatus.statusFuncEventList.Add(StatusFuncType.DamageAdd, events);
                aiCtr.GetComponent<CharInstanceModel>().m_CharStatusResList.Add(newStatus);
            }
            // Both are cleared so that action selection starts fresh under the new phase; on a
            // tick that is not blocked, the null branch runs right away.
            npcModel.PreviousAction = null;
            npcModel.CurrentAction = null;

            //4.切换到新的战斗方式
            npcModel.CurrentFightStepID = targetStep.ID;
            // The existing Fight action must be an NPCFightAction. Its distance and auto settings
            // carry over, while skills, pre-fight motion and distance-based skill choice come from
            // the new phase.
            var fightAction = (NPCFightAction)npcModel.ActionList.FirstOrDefault(c => c.Type == NPCActionType.Fight);
            var newFightAction = new NPCFightAction(aiCtr.gameObject)
            {
                CallDistance = fightAction.CallDistance,
                IsAuto = fightAction.IsAuto,
                WarnDistance = fightAction.WarnDistance,
                ChaseDistanceLimit = fightAction.ChaseDistanceLimit,
                SkillList = (List<NPCSkillCommands>)Assets.Scripts.Model.Entity.OneParamet.GetParametValue(targetStep.SkillList, "list<skill>", new List<NPCSkillCommands>()),
                FightBeforeMotion = targetStep.BeforeFightMotion,
                IsSelectedSkillByDistance = targetStep.IsSelectedSkillByDistance
            };
            // The old Fight action is replaced, not changed; the new one is added at the end of
            // ActionList.
            npcModel.ActionList.Remove(fightAction);
            npcModel.ActionList.Add(newFightAction);
        }
    }
}
