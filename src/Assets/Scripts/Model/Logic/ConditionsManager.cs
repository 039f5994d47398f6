/*
 * Decides whether a list of game conditions all hold for the current player and world. Each
 * condition names a SystemParams value; GetSystemParams reads that value live from player status,
 * task lists, scene objects, doors, switches or story state, and CompareValue tests it against the
 * condition's target string using the compare type. The runtime type of the fetched value picks
 * how the target is read: bool, int, double, string or List<string>, where sets of IDs are written
 * as '|'-separated text. Evaluation stops at the first condition that fails or yields no value.
 */
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Lemon;
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Model.DAL;

namespace Assets.Scripts.Model.Logic
{
    public class ConditionsManager
    {
        /// <summary>
        /// Entry point for data-table conditions: converts each EGameCondition into a OneConditions
        /// and evaluates them together. The compare type text is parsed ignoring case, so 'equal'
        /// and 'Equal' both map to CompareType.Equal; an unknown name makes Enum.Parse throw before
        /// any condition is checked.
        /// </summary>
        public static bool AllConditionsAgreedEx(List<EGameCondition> conditionsList)
        {
            List<OneConditions> oneConditionsList = new List<OneConditions>();
            foreach (EGameCondition info in conditionsList)
            {
                oneConditionsList.Add(new OneConditions
                {
                    Name = info.SystemVariable,
                    CompareType = (CompareType)System.Enum.Parse(typeof(CompareType), info.CompareType, true),
                    TargetValue = info.TargetValue,
                    Parameters = info.Parameters
                });
            }
            return AllConditionsAgreed(oneConditionsList);
        }

        /// <summary>
        /// Logical AND over the conditions, checked in list order. A null or empty list counts as
        /// satisfied, so content with no conditions is allowed.
        /// </summary>
        public static bool AllConditionsAgreed(List<OneConditions> conditionsList)
        {
            if (conditionsList == null || conditionsList.Count == 0)
            {
                return true;
            }
            foreach (OneConditions conditions in conditionsList)
            {
                object current = GetSystemParams(conditions.Name, conditions.Parameters);
                // Null means there is no current player, no player status, or no value for that
                // name; the whole check then fails without comparing.
                if (current == null)
                {
                    return false;
                }
                Type type = current.GetType();
                if (type == null)
                {
                    Debug.Log("int AllConditionsAgreed,not find Param :" + conditions.Name);
                    return false;
                }
                // The runtime type of current, not the SystemParams name, decides which comparison
                // branch applies; a type and compare type pair that CompareValue does not handle
                // makes the check fail.
                if (!CompareValue(type, current, conditions.CompareType, conditions.TargetValue))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取各种系统参数
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static object GetSystemParams(SystemParams name, string parameters)
        {
            // This guard runs before every branch, including the ones that read scene or story
            // state, so no condition can pass while there is no current player.
            if (LPlayerStatus.GetCurrentPlayer() == null)
            {
                return null;
            }

            switch (name)
            {
                //玩家等级
                case SystemParams.PlayerLevel:
                    IMRole status = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
                    if (status == null)
                    {
                        return null;
                    }
                    // Level is returned as stored; its type decides whether the int or double
                    // comparison applies.
                    return status.Level;

                //未接任务
                case SystemParams.UnreceivedTask:
                    var role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
                    if (role == null)
                    {
                        return null;
                    }
                    // Templates the player has never taken in any state: every ETask whose ID
                    // matches no TaskTemplateID in the role's TaskList. IDs become strings so they
                    // can be matched against '|'-separated targets; for example, Contains with '7'
                    // passes while template 7 is untaken.
                    return LBase.ListAllObject<ETask>().Where(t => !role.TaskList.Any(c => c.TaskTemplateID == t.ID)).Select(t => t.ID.ToString()).ToList();

                //已接任务
                case SystemParams.ReceivedTask:
                    var role1 = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
                    if (role1 == null)
                    {
                        return null;
                    }
                    // Received means in progress or completed; tasks in the GetRewards or Failure
                    // state are left out.
                    return role1.TaskList.Where(c => c.State == IMRoleTaskState.GoingOn || c.State == IMRoleTaskState.Completed).Select(c => c.TaskTemplateID.ToString()).ToList();

                //已完成任务
                case SystemParams.FinishTasks:
                    var role2 = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
                    if (role2 == null)
                    {
                        return null;
                    }
                    return role2.TaskList.Where(c => c.State == IMRoleTaskState.Completed).Select(c => c.TaskTemplateID.ToString()).ToList();

                //已提交任务
                case SystemParams.HandoverTasks:
                    var role3 = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
                    if (role3 == null)
                    {
                        return null;
                    }
                    return role3.TaskList.Where(c => c.State == IMRoleTaskState.GetRewards).Select(c => c.TaskTemplateID.ToString()).ToList();

                //未完成任务
                case SystemParams.FailedTask:
                    var role4 = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
                    if (role4 == null)
                    {
                        return null;
                    }
                    return role4.TaskList.Where(c => c.State == IMRoleTaskState.Failure).Select(c => c.TaskTemplateID.ToString()).ToList();

                //角色拥有物品
                case SystemParams.PlayerProps:

                    var role5 = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
                    if (role5 == null)
                    {
                        return null;
                    }

                    // Bag items, equipped items and shortcut-key items are merged into one ID
                    // list, so a Contains check passes wherever the player holds the item. An ID
                    // held in two places appears twice.
                    var propsList = role5.PropsList.Select(c => c.PropID.ToString()).ToList();
                    var equipsList = role5.EquipmentList.Select(c => c.PropsID.ToString()).ToList();
                    var shortCutKeyList = role5.ShortcutKeyList.Select(c => c.PropsID.ToString()).ToList();

                    propsList.AddRange(equipsList);
                    propsList.AddRange(shortCutKeyList);

                    return propsList;

                //场景对象
                case SystemParams.SceneObjs:

                    // The scene root is found by the current gate's name. GetComponentsInChildren
                    // includes that root and its active descendants, so their object names form
                    // the list.
                    var sence = GameObject.Find(LMapStatus.CurrentGateName);
                    var sceneList = new List<string>();

                    foreach (Transform tr in sence.GetComponentsInChildren<Transform>())
                    {
                        sceneList.Add(tr.gameObject.name);
                    }
                    return sceneList;

                //开门开关
                case SystemParams.OpenDoors:

                    // Door names whose step matches parameters come from two sources: live doors
                    // in the scene by CurrentStep, then the saved door records of every stage by
                    // Tag. Both sources are appended, so one door can be listed twice. With no
                    // parameters nothing matches and the list is empty.
                    var doorIdlist = new List<string>();
                    foreach (var door in LGameObjectManager.AllDoorList)
                    {
                        if (door == null)
                        {
                            continue;
                        }

                        var doorObj = door.GetComponent<DoorObj>();
                        // parameters is parsed as an integer for each door. A non-numeric value
                        // makes int.Parse throw.
                        if (!string.IsNullOrEmpty(parameters) && doorObj.CurrentStep == int.Parse(parameters))
                        {
                            doorIdlist.Add(doorObj.gameObject.name);
                        }
                    }
                    foreach (IMStage mapStatus in StatusManager.Instance.GStatus.MapStatusList)
                    {
                        foreach (IMObjectBase savedObject in mapStatus.ObjectStatusList)
                        {
                            if (savedObject.Type != "Door")
                            {
                                continue;
                            }
                            if (!string.IsNullOrEmpty(parameters) && savedObject.Tag == int.Parse(parameters))
                            {
                                doorIdlist.Add(savedObject.Name);
                            }
                        }
                    }
                    return doorIdlist;

                //已开开关
                case SystemParams.OpenSwitchs:

                    // Uses the same two-source lookup as OpenDoors, but for switches: live
                    // SwitchObjCtr steps plus saved 'Switch' records whose Tag equals the step.
                    var switchList = new List<string>();
                    foreach (var item in LGameObjectManager.AllSwitchList)
                    {
                        if (item == null)
                        {
                            continue;
                        }

                        var switchCtr = item.GetComponent<SwitchObjCtr>();
                        if (!string.IsNullOrEmpty(parameters) && switchCtr.CurrentStep == int.Parse(parameters))
                        {
                            switchList.Add(switchCtr.gameObject.name);
                        }
                    }
                    foreach (IMStage mapStatus in StatusManager.Instance.GStatus.MapStatusList)
                    {
                        foreach (IMObjectBase savedObject in mapStatus.ObjectStatusList)
                        {
                            if (savedObject.Type != "Switch")
                            {
                                continue;
                            }
                            if (!string.IsNullOrEmpty(parameters) && savedObject.Tag == int.Parse(parameters))
                            {
                                switchList.Add(savedObject.Name);
                            }
                        }
                    }
                    return switchList;

                //查询玩家阵营
                case SystemParams.PlayerDramaCamp:
                    var roleInfo = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
                    if (roleInfo == null)
                    {
                        return null;
                    }
                    // The camp is returned as its ToString text, so targets name the camp and
                    // string comparisons apply.
                    return roleInfo.DramaCamp.ToString();

                //玩家金币
                case SystemParams.PlayerGold:
                    var roleInfo1 = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
                    if (roleInfo1 == null)
                    {
                        return null;
                    }
                    return roleInfo1.Gold;

                case SystemParams.IsEffectLoadComplated:
                    //特效加载是否完成
                    break;

                case SystemParams.IsInteractionCooling:

                    //参数格式 "CharName|penalty"
                    var eles = parameters.Split('|');
                    // eles[1] is parsed case-sensitively as a CharInteractionType. If parameters
                    // has no '|', eles has one element and reading eles[1] throws.
                    return LPlayerStatus.IsInteractionCooling(eles[0], (CharInteractionType)System.Enum.Parse(typeof(CharInteractionType), eles[1]));


                case SystemParams.IsTriggerKillChar:
                    //杀死关卡中怪物的数量
                    var role00 = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
                    if (role00 == null)
                    {
                        return null;
                    }
                    // The kill threshold is fixed at 10.
                    if (role00.KilledCharCount >= 10)
                    {
                        // A bool result only passes with CompareType.Equal: for example, 12 kills
                        // yields true, which matches a target of 'True'.
                        return true;
                    }
                    return false;

                //剧情段id
                case SystemParams.StoryID:
                    // The story segment ID is returned as a string, so Equal and list membership
                    // apply; for example, BeContained with '2|3' passes for story 3.
                    return LGame.StoryID.ToString();
            }
            // Names that have no case, or that break out of the switch without a value, end here.
            // Null makes the caller treat the condition as failed.
            return null;
        }

        #region Func 比较值

        /// <summary>
        /// 比较值
        /// </summary>
        /// <param name="type"></param>
        /// <param name="current"></param>
        /// <param name="compareType"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool CompareValue(Type type, object current, CompareType compareType, string target)
        {
            // bool values support only Equal, and any other compare type returns false. The target
            // text is read by Convert.ToBoolean, which accepts 'True' or 'false' in any letter
            // case.
            if (type == typeof(bool))
            {
                return compareType == CompareType.Equal && Convert.ToBoolean(current) == Convert.ToBoolean(target);
            }
            if (type == typeof(int))
            {
                switch (compareType)
                {
                    case CompareType.Equal:
                        // A target that is not integer text makes Convert.ToInt32 throw.
                        return Convert.ToInt32(current) == Convert.ToInt32(target);
                    case CompareType.NotEqual:
                        return Convert.ToInt32(current) != Convert.ToInt32(target);
                    case CompareType.Less:
                        return Convert.ToInt32(current) < Convert.ToInt32(target);
                    case CompareType.Greater:
                        return Convert.ToInt32(current) > Convert.ToInt32(target);
                    case CompareType.LessAndEqual:
                        return Convert.ToInt32(current) <= Convert.ToInt32(target);
                    case CompareType.GreaterAndEqual:
                        return Convert.ToInt32(current) >= Convert.ToInt32(target);
                }
            }
            if (type == typeof(double))
            {
                switch (compareType)
                {
                    case CompareType.Equal:
                        // The target is parsed with the invariant culture, so '1.5' is read with a
                        // dot as the decimal separator whatever the device locale.
                        return Convert.ToDouble(current) == Convert.ToDouble(target, CultureInfo.InvariantCulture);
                    case CompareType.NotEqual:
                        return Convert.ToDouble(current) != Convert.ToDouble(target, CultureInfo.InvariantCulture);
                    case CompareType.Less:
                        return Convert.ToDouble(current) < Convert.ToDouble(target, CultureInfo.InvariantCulture);
                    case CompareType.Greater:
                        return Convert.ToDouble(current) > Convert.ToDouble(target, CultureInfo.InvariantCulture);
                    case CompareType.LessAndEqual:
                        return Convert.ToDouble(current) <= Convert.ToDouble(target, CultureInfo.InvariantCulture);
                    case CompareType.GreaterAndEqual:
                        return Convert.ToDouble(current) >= Convert.ToDouble(target, CultureInfo.InvariantCulture);
                }
            }
            if (type == typeof(string))
            {
                switch (compareType)
                {
                    case CompareType.Equal:
                        // current is compared through its ToString text, while the target is used
                        // as written.
                        return current.ToString() == target;
                    case CompareType.NotEqual:
                        return current.ToString() != target;
                    case CompareType.Contains:
                        return current.ToString().Contains(target);
                    case CompareType.NotContains:
                        return !current.ToString().Contains(target);
                    case CompareType.BeContained:
                        // BeContained reverses the roles: the target is a '|' list and current
                        // must equal one of its elements. For example, current '5' with target
                        // '3|5' passes.
                        return target.Split('|').Contains(current.ToString());
                    case CompareType.NotBeContained:
                        return !target.Split('|').Contains(current.ToString());
                }
            }
            if (type == typeof(List<string>))
            {
                // List targets are '|'-separated. Compare types other than the four handled below
                // fall through to false.
                var currentList = (List<string>)current;
                switch (compareType)
                {
                    // Equal ignores order: the counts must match and every target ID must occur in
                    // current. Example: current [1,2] with target '2|1' passes, while target '1|3'
                    // fails on 3.
                    case CompareType.Equal:
                        var targetList = target.Split('|').ToList();
                        if (currentList.Count != targetList.Count)
                            return false;
                        foreach (var t in targetList)
                        {
                            if (!currentList.Any(c => c == t))
                                return false;
                        }
                        return true;

                    // This is the exact negation of Equal: it returns true as soon as the counts
                    // differ or a target ID is missing.
                    case CompareType.NotEqual:
                        var targetList1 = target.Split('|').ToList();

                        if (currentList.Count != targetList1.Count)
                            return true;
                        foreach (var t in targetList1)
                        {
                            if (!currentList.Any(c => c == t))
                                return true;
                        }
                        return false;

                    // Contains means current holds every target ID; for example, current [1,2,3]
                    // with target '1|3' passes.
                    case CompareType.Contains:
                        var targetList2 = target.Split('|').ToList();
                        foreach (var t in targetList2)
                        {
                            if (!currentList.Any(c => c == t))
                                return false;
                        }
                        return true;

                    // NotContains requires none of the target IDs to be present, so a single match
                    // fails the check.
                    case CompareType.NotContains:
                        var targetList3 = target.Split('|').ToList();
                        foreach (var t in targetList3)
                        {
                            if (currentList.Any(c => c == t))
                                return false;
                        }
                        return true;

                }
            }
            // Unhandled value types, such as float or long, and unhandled compare types end here
            // as a failed condition.
            return false;
        } 
        #endregion
    }
}
