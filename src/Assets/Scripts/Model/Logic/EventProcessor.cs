/*
 * Runs scripted game events: each public static handler takes a OneEvent and reads its positional
 * parameters, string values parsed as int, float, bool, enum names, "x*y*z" vectors or
 * '|'-separated lists, then acts on scene objects, UI prefabs or saved player state. Most handlers
 * find their targets by GameObject name or by fixed child indexes under "UI Root", so the scene
 * layout must match what they expect. Gate objects go through GetGeteObj; when the object isn't
 * loaded, the switch and door handlers write to the saved map status instead. Some handlers call
 * others directly with OneEvents they build, such as EnterChallengeGate calling WarpGate and
 * ReceiveTasks. Paired handlers such as OpenBook and CloseBook, ShowImageBox and HideImageBox, or
 * HideUI and StopHideUI undo each other's pause and visibility changes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;

using DG.Tweening;

using Lemon;

using Assets.Scripts.Model;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Holds only static handlers and helpers. Each handler's parameter layout is fixed by index,
    /// so the event data that calls a handler must keep that order, and adding a parameter means
    /// appending it at the end.
    /// </summary>
    public class EventProcessor
    {
        /// <summary>
        /// Nothing in the class reads instance fields, so creating an instance has no effect on any
        /// handler.
        /// </summary>
        public EventProcessor()
        {

        }

        /// <summary>
        /// Resolves a gate object by name and type in two steps: the static index gives the gate
        /// that owns the object, and the live GateController for that gate gives the scene instance
        /// from its allObjList. It returns null, with a log line, when either step fails. Callers
        /// such as OpenTheSwitch treat null as "not loaded" and fall back to saved status.
        /// </summary>
        public static GameObject GetGeteObj(string objName, GateObjectType type)
        {
            EGateObject obj = LObjectIndex.GetGateObjectByNameAndType(objName, type);
            if (obj == null)
            {
                Debug.Log("Can not find Obj " + objName);
                return null;
            }
            // Every GateController in the scene is searched, so more than one gate can be loaded
            // at once; only the first whose MyGate.ID matches is used.
            var controllers = UnityEngine.Object.FindObjectsOfType<GateController>();
            GateController controller = controllers.FirstOrDefault(c => c.MyGate.ID == obj.GateID);

            // Both a missing controller and a controller without the name give the same log text
            // and the same null, so a caller can't tell the two apart.
            if (controller == null || !controller.allObjList.ContainsKey(objName))
            {
                Debug.Log("Can not find Obj " + objName);
                return null;
            }
            return controller.allObjList[objName];
        }

        /// <summary>
        /// Param 0 is a '|' list of task template ids, such as "101|102". Each id that is found and
        /// receivable is added to the player's tasks. At most one task, the first that is added,
        /// also gets the on-screen banner, the prompt sound and the tracker update. An empty or
        /// missing list returns at once.
        /// </summary>
        public static void ReceiveTasks(OneEvent oneEvent)
        {
            string param = oneEvent.GetParamsValue<string>(0);
            if (string.IsNullOrEmpty(param))
            {
                return;
            }
            // Every piece must be numeric, because int.Parse throws on a non-number and stops the
            // rest of the list.
            List<string> taskList = param.Split('|').ToList();

            // Guards the banner so it is shown for one task per call.
            bool isPlayTask = true;

            foreach (var task in taskList)
            {
                ETask entity = LBase.Get<ETask>(int.Parse(task));
                if (entity == null)
                {
                    Debug.Log("ReceiveTasks task id " + task + " not find");
                }
                else
                {
                    // A task that can't be received is skipped without a log, unlike an unknown
                    // id.
                    if (LPlayerTaskStatus.CanReceiveTask(entity))
                    {
                        bool addSuccess = LPlayerTaskStatus.AddTaskTemplate(entity);

                        // The flag is cleared before the slot checks run. If this first added
                        // task's name is already on screen, the continue skips it, and no later
                        // task in the list gets a banner either, though later tasks are still
                        // added.
                        if (isPlayTask & addSuccess)
                        {
                            isPlayTask = false;

                            // The banner has four label slots, filled in order. A slot that
                            // already shows this task's name skips the banner for it, so the same name is
                            // never shown twice. If the first three slots are all in use, the
                            // fourth one is overwritten.
                            GameObject taskNameObj = GameObject.Find("UIMissionsName");
                            // Each continue below goes to the next task id. The sound, icon and
                            // tracker steps that follow are skipped for this task as well.
                            if (!string.IsNullOrEmpty(taskNameObj.GetComponent<UILabel>().text))
                            {
                                if (taskNameObj.GetComponent<UILabel>().text == entity.Name)
                                {
                                    continue;
                                }
                                taskNameObj = GameObject.Find("UIMissionsName2");
                            }
                            if (!string.IsNullOrEmpty(taskNameObj.GetComponent<UILabel>().text))
                            {
                                if (taskNameObj.GetComponent<UILabel>().text == entity.Name)
                                {
                                    continue;
                                }
                                taskNameObj = GameObject.Find("UIMissionsName3");
                            }

                            if (!string.IsNullOrEmpty(taskNameObj.GetComponent<UILabel>().text))
                            {
                                if (taskNameObj.GetComponent<UILabel>().text == entity.Name)
                                {
                                    continue;
                                }
                                taskNameObj = GameObject.Find("UIMissionsName4");
                            }

                            // Child 1 of the chosen slot holds the sprite that marks the task as
                            // main or side.
                            GameObject taskTypeObj = taskNameObj.transform.GetChild(1).gameObject;
                            // The sound component is added on first use and then reused by later
                            // calls on the same slot.
                            UISoundCtr soundCtr = taskNameObj.GetComponent<UISoundCtr>();
                            if (soundCtr == null)
                            {
                                soundCtr = taskNameObj.AddComponent<UISoundCtr>();
                            }
                            soundCtr.PlayUISoundClip("Prompt_taskacqu", 0.0f, "SoundClips/UISoundClips/");
                            taskTypeObj.GetComponent<UISprite>().enabled = true;
                            if (entity.IsMain)
                            {
                                taskTypeObj.GetComponent<UISprite>().spriteName = "RWMain";
                            }
                            else
                            {
                                taskTypeObj.GetComponent<UISprite>().spriteName = "RWUnMain";
                            }
                            // The label text is written last in the slot setup. Because the slot
                            // checks above test for non-empty text, a filled slot counts as in use
                            // on the next call.
                            taskNameObj.GetComponent<UILabel>().fontSize = 20;
                            taskNameObj.GetComponent<UILabel>().text = entity.Name;

                            // Child 0 of "UI Root" carries the UI camera. It is enabled here so
                            // the banner renders even if the camera was turned off.
                            GameObject uiroot = GameObject.Find("UI Root");
                            uiroot.transform.GetChild(0).GetComponent<Camera>().enabled = true;

                            // ResetToBeginning before enabling replays the fade from its start
                            // each time, even when the tween had already finished on an earlier
                            // task.
                            taskNameObj.GetComponent<TweenAlpha>().ResetToBeginning();
                            taskNameObj.GetComponent<TweenAlpha>().enabled = true;

                            // The tracker sits at child 3, then child 0, of "UI Root". When it has
                            // no TextTaskTrack component, only the tracking step is skipped; the
                            // banner is already shown.
                            TextTaskTrack taskTracker = uiroot.transform.GetChild(3).GetChild(0).GetComponent<TextTaskTrack>();
                            if (taskTracker == null)
                            {
                                continue;
                            }

                            // The tracker is updated only when it already lists tasks. Main tasks
                            // and side tasks set separate id fields and run separate lookups, and
                            // both then set NowTrackTask.
                            if (taskTracker.ListTasks.Count > 0)
                            {
                                if (entity.IsMain)
                                {
                                    taskTracker.TaskID = entity.ID.ToString();
                                    taskTracker.FindTargetTaskUnderway();
                                }
                                else
                                {
                                    taskTracker.UnMainTaskID = entity.ID.ToString();
                                    taskTracker.FindUnMainTargetTaskUnderway();
                                }
                                taskTracker.NowTrackTask = entity.ID.ToString();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Param 0 is a '|' list of task template ids. For each id found in the template table, the
        /// matching task in the current player's list is passed to TaskFailure. The lookup is by
        /// template id, so a player holding no such task passes null.
        /// </summary>
        public static void TasksFailed(OneEvent oneEvent)
        {
            string param = oneEvent.GetParamsValue<string>(0);
            if (string.IsNullOrEmpty(param))
            {
                return;
            }
            var taskList = param.Split('|').ToList();

            foreach (var task in taskList)
            {
                // As in ReceiveTasks, a non-numeric id makes int.Parse throw and ends the loop.
                ETask entity = LBase.Get<ETask>(int.Parse(task));
                if (entity == null)
                {
                    Debug.Log("TasksFailed task id " + task + " not find");
                }
                else
                {
                    IMRoleTask imtask = LPlayerStatus.GetCurrentPlayerStatus().TaskList.FirstOrDefault(c => c.TaskTemplateID == entity.ID);
                    LPlayerTaskStatus.TaskFailure(imtask);

                }
            }

        }



        /// <summary>
        /// Param 0 is a '|' list of task template ids. The ids are compared as strings against each
        /// task's TaskTemplateID.ToString(), so a non-numeric entry just doesn't match, instead of
        /// throwing as in ReceiveTasks. Tasks the player doesn't hold are skipped.
        /// </summary>
        public static void FinishTask(OneEvent oneEvent)
        {
            string param = oneEvent.GetParamsValue<string>(0);
            if (string.IsNullOrEmpty(param))
            {
                return;
            }
            var taskList = param.Split('|').ToList();
            IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            foreach (var task in taskList)
            {
                IMRoleTask imtask = role.TaskList.FirstOrDefault(c => c.TaskTemplateID.ToString() == task);
                if (imtask == null)
                {
                    continue;
                }

                // A fresh TaskContext is made for every task, so one task's finish doesn't share
                // context with another's.
                TaskContext context = new TaskContext();
                LPlayerTaskStatus.TaskFinish(context, imtask);
            }
        }

        /// <summary>
        /// Param 0 is a drama id. The tip dialog opens only when every condition of that drama is
        /// met. It either builds a new plot root from the UIPool prefab or reuses the existing one,
        /// and the sender is passed along as the plot's UseDate.
        /// </summary>
        public static void TipsEventSay(OneEvent oneEvent)
        {
            GameObject sender = oneEvent.Sender;
            int dramaID = oneEvent.GetParamsValue<int>(0);
            EDrama dEntity = LBase.Get<EDrama>(dramaID);
            if (dEntity == null)
            {
                Debug.Log("TipsEventSay DramaID " + dramaID + " is not find!");
                return;
            }

            // The drama's conditions are cast element by element to EGameCondition, so each stored
            // condition must be of that type or the cast throws.
            List<EGameCondition> gameConditions = dEntity.Conditions.Select(c => (EGameCondition)c).ToList();
            bool canTriggerTips = ConditionsManager.AllConditionsAgreedEx(gameConditions);

            if (!canTriggerTips)
            {
                return;
            }

            // The plot root is found by its "(Clone)" name. The new-instance branch below sets
            // that same name, so a later call finds the root it made.
            GameObject plotRoot = GameObject.Find("PlotRoot(Clone)");
            GameObject root = GameObject.Find("UI Root");
            if (root == null)
            {
                return;
            }

            // A new plot root is built when none exists yet, or when there is no sender, even if a
            // root already exists.
            if (plotRoot == null || sender == null)
            {
                GameObject pr = root.GetComponent<UIPool>().PlotRoot;
                GameObject prIns = UnityEngine.Object.Instantiate(pr);
                // The name is set explicitly so the lookup by "PlotRoot(Clone)" keeps working.
                prIns.name = "PlotRoot(Clone)";
                prIns.AddComponent<PlotRootCtr>();
                // The drama id is read from param 0 again, so plotN equals dramaID.
                prIns.GetComponent<PlotRootCtr>().plotN = oneEvent.GetParamsValue<int>(0);

                prIns.GetComponent<PlotRootCtr>().UseDate = oneEvent.Sender;
                // UIGlobCtr.pl records the current plot object; other handlers such as ShowBoss
                // and OpenFormulaStore hide its children through this field.
                root.GetComponent<UIGlobCtr>().pl = prIns;
            }
            else
            {
                // The reuse path needs the grid object from a previous tip. Without it the method
                // sets pl to null and returns, leaving the existing root untouched.
                GameObject plotGrid = GameObject.Find("PlotRootGridAll(Clone)");
                root.GetComponent<UIGlobCtr>().pl = plotGrid;
                if (plotGrid != null)
                {
                    // The old grid is destroyed before the root is told to Creat again, so the
                    // next drama step starts from an empty grid.
                    UnityEngine.Object.Destroy(plotGrid);
                    plotRoot.GetComponent<PlotRootCtr>().plotN = oneEvent.GetParamsValue<int>(0);
                    plotRoot.GetComponent<PlotRootCtr>().Creat = true;
                    plotRoot.GetComponent<PlotRootCtr>().UseDate = oneEvent.Sender;

                    // In this path pl ends up as the sender, not the plot root.
                    root.GetComponent<UIGlobCtr>().pl = oneEvent.Sender;
                    plotRoot.GetComponent<PlotRootCtr>().SetInDrame();
                    plotRoot.GetComponent<PlotRootCtr>().noNumber = 0;
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Param 0 is the prop id, param 1 an optional object name that overrides the sender as the
        /// thing picked up, and param 2 a value passed to PickEquipment for equipment. The world
        /// object is closed, killed and destroyed first, then the prop is added to the inventory.
        /// </summary>
        public static void PickProps(OneEvent oneEvent)
        {
            string clickObjName = oneEvent.GetParamsValue<string>(1);
            GameObject sender = null;
            // With a name, the object is looked up by GameObject.Find; if nothing has that name,
            // no object is removed but the prop is still granted.
            if (!string.IsNullOrEmpty(clickObjName))
            {
                sender = GameObject.Find(clickObjName);
            }
            else
            {
                sender = oneEvent.Sender;
            }

            if (sender != null)
            {
                TipsTrigger tips = sender.GetComponent<TipsTrigger>();
                if (tips != null)
                {
                    tips.CloseTips();
                }

                // ObjStatus.Die runs before destruction so its death logic sees a live object.
                if (sender.GetComponent<ObjStatus>() != null)
                {
                    sender.GetComponent<ObjStatus>().Die();
                }
                GameObject.DestroyObject(sender);

                // Destroy takes effect at the end of the frame, so the reference is still valid
                // here for removing it from the player's in-range prop list.
                LPlayerStatus.GetCurrentPlayer().GetComponent<CheckObjectTip>().m_InAreaPropObjs.Remove(sender);
            }

            // The prop entity is looked up again from param 0; the equipment path and the other
            // path use different grant calls, each adding exactly one item.
            EProps propEntity = LBase.Get<EProps>(oneEvent.GetParamsValue<int>(0));
            if (propEntity.Type == PropsType.Equipment)
            {
                LPlayerPropsStatus.PickEquipment(oneEvent.GetParamsValue<int>(0),oneEvent.GetParamsValue<string>(2),1);
            }
            else
            {
                LPlayerPropsStatus.GetProps(oneEvent.GetParamsValue<int>(0), 1);
            }
            // The pick-up status trigger fires only for Equipment and Props types, so gold or
            // books picked this way don't fire it.
            if (propEntity.Type == PropsType.Equipment || propEntity.Type == PropsType.Props)
            {
                Status.TriggerPickProp();
            }
        }

        /// <summary>
        /// Queues one line for the pick-up list UI. With a prop, the line is "name#key#flag", where
        /// key names the icon group and flag is "#0" or "#1". For example, gold gives
        /// "Gold#Prop_Gold#0" and a medicine gives "Potion#Prop_Medicine#0". Without a prop, the
        /// name is queued as given, so callers such as GetGold build their own "##" text.
        /// </summary>
        public static void ShowPickPropTag(string name, EProps props, QualityType quality=QualityType.Ordinary)
        {
            GameObject itemsLable = GameObject.Find("ItemsLable");
            if (props != null)
            {
                string showParam = name + "#";
                // Props and Books share this branch. A Materials item is labelled food or material
                // by its CanUse flag, and an Others item is labelled book or other by its type.
                if (props.Type == PropsType.Props || props.Type == PropsType.Book)
                {
                    if (props.UseType == PropUseType.Materials)
                    {
                        if (!props.CanUse)
                        {
                            showParam += "Prop_Meterials";
                        }
                        else
                        {
                            showParam += "Prop_Food";
                        }
                    }
                    else if (props.UseType == PropUseType.Medicine)
                    {
                        showParam += "Prop_Medicine";
                    }
                    else if (props.UseType == PropUseType.Others)
                    {
                        if (props.Type == PropsType.Book)
                        {
                            showParam += "Prop_Book";
                        }
                        else
                        {
                            showParam += "Prop_Others";
                        }
                    }
                }
                else if (props.Type == PropsType.Gold)
                {
                    showParam += "Prop_Gold";
                }
                else
                {
                    // For equipment, the key gets a part prefix. Fashion reuses the body prefix,
                    // and a part not listed here adds no prefix.
                    if (props.EquippedPart == EquipmentType.Body)
                    {
                        showParam += "Prop_Body_";
                    }
                    else if (props.EquippedPart == EquipmentType.Weapon)
                    {
                        showParam += "Prop_Weapon_";
                    }
                    else if (props.EquippedPart == EquipmentType.Boots)
                    {
                        showParam += "Prop_Boots_";
                    }
                    else if (props.EquippedPart == EquipmentType.EmphasisType1)
                    {
                        showParam += "Prop_EmphasisType_";
                    }
                    else if (props.EquippedPart == EquipmentType.Fashion)
                    {
                        showParam += "Prop_Body_";
                    }
                    // When IsIngoreQuailty is false, the quality passed in is used, and it
                    // defaults to Ordinary. When it is true, the prop's own Quality is used. Each
                    // quality adds its name and an index: Ordinary 0, Rare 1, Legend 2. A Rare
                    // weapon thus gives "Prop_Weapon_Rare#1".
                    if (props.IsIngoreQuailty == false)
                    {
                        if (quality == QualityType.Ordinary)
                        {
                            showParam += "Ordinary#0";
                        }
                        else if (quality == QualityType.Rare)
                        {
                            showParam += "Rare#1";
                        }
                        else if (quality == QualityType.Legend)
                        {
                            showParam += "Legend#2";
                        }
                    }
                    else
                    {
                        if (props.Quality == QualityType.Ordinary)
                        {
                            showParam += "Ordinary#0";
                        }
                        else if (props.Quality == QualityType.Rare)
                        {
                            showParam += "Rare#1";
                        }
                        else if (props.Quality == QualityType.Legend)
                        {
                            showParam += "Legend#2";
                        }
                    }
                }
                // The final flag is "#1" only for a non-gold prop whose UseType is Others; every
                // other prop ends in "#0".
                if (props.UseType != PropUseType.Others|| props.Type==PropsType.Gold)
                {
                    showParam += "#0";
                }
                else
                {
                    showParam += "#1";
                }
                // The line is appended to InitList on the "ItemsLable" object; the queue is read
                // by ItemsLableCtr.
                itemsLable.GetComponent<ItemsLableCtr>().InitList.Add(showParam);
            }
            else
            {
                itemsLable.GetComponent<ItemsLableCtr>().InitList.Add(name);
            }
        }

        /// <summary>
        /// Param 0 is the prop id, and param 1 is an optional count that defaults to 1 when missing
        /// or empty.
        /// </summary>
        public static void GetProps(OneEvent oneEvent)
        {
            int propsID = oneEvent.GetParamsValue<int>(0);
            int propsNum = 1;
            if (!string.IsNullOrEmpty(oneEvent.GetParamsValue<string>(1)))
            {
                propsNum = oneEvent.GetParamsValue<int>(1);
            }
            LPlayerPropsStatus.GetProps(propsID, propsNum);
        }

        /// <summary>
        /// Param 0 is the prop id and param 1 an optional count, default 1. The count is subtracted
        /// from the current player's stack, and the stack is removed when it reaches zero or below.
        /// For example, 3 held minus 5 gives -2, and the entry is removed.
        /// </summary>
        public static void DeductionProps(OneEvent oneEvent)
        {
            IMRole role = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
            IMRoleProps prop = role.PropsList.FirstOrDefault(c => c.PropID == oneEvent.GetParamsValue<int>(0));
            // Nothing happens when the player has no such prop or the stack is already empty.
            if (prop == null || prop.Num<=0)
            {
                return;
            }
            int count = 1;
            // The length is checked before Params[1] is indexed, so a single-parameter event uses
            // the default count.
            if (oneEvent.Params.Count>1)
            {
                if (!string.IsNullOrEmpty(oneEvent.Params[1]))
                {
                    count = oneEvent.GetParamsValue<int>(1);
                }
            }

            prop.Num = prop.Num - count;
            if (prop.Num <= 0)
            {
                role.PropsList.Remove(prop);
            }
        }

        /// <summary>
        /// Param 0 names a switch. A loaded switch advances one step through
        /// SwitchObjCtr.StepAddUp. An unloaded switch whose data says to save status gets its saved
        /// Tag set to limitStep + 1, so it is stored as fully advanced when its gate next loads.
        /// </summary>
        public static void OpenTheSwitch(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);

            GameObject obj = GetGeteObj(objName,GateObjectType.Swtich);
            if (obj == null)
            {
                // The entity is looked up again because GetGeteObj returns only the scene object.
                EGateObject tmpObj = LObjectIndex.GetGateObjectByNameAndType(objName, GateObjectType.Swtich);
                if (tmpObj == null)
                {
                    return;
                }
                // Paramet1 must read "True" or "False"; bool.Parse throws on anything else.
                bool saveStatus = bool.Parse(tmpObj.Paramet1);
                int limitStep = 0;
                // Paramet8 is optional. When empty, limitStep is 0, so the saved Tag becomes 1.
                if (!string.IsNullOrEmpty(tmpObj.Paramet8))
                {
                    limitStep = (int)OneParamet.GetParametValue(tmpObj.Paramet8, "int", 0);
                }
                // A switch whose data says not to save status is left alone when unloaded.
                if (!saveStatus)
                {
                    return;
                }
                IMObjectBase imswtichUnSaved = LMapStatus.FindObjectStatus<IMObjectBase>(objName);
                if (imswtichUnSaved == null)
                {
                    Debug.Log("没找到开关" + objName);
                    return;
                }
                imswtichUnSaved.Tag = limitStep + 1;
                return;
            }

            obj.GetComponent<SwitchObjCtr>().StepAddUp();
        }

        /// <summary>
        /// Same as OpenTheSwitch, but sets the switch to a given step. Param 1, default 1, is
        /// passed to SwitchObjCtr.Step when loaded or stored as the saved Tag when not.
        /// </summary>
        public static void OpenTheSwitchTo(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            int tagValue = 1;
            // Only the count is checked, so a present but empty param 1 still goes to
            // GetParamsValue<int>.
            if (oneEvent.Params.Count > 1)
            {
                tagValue = oneEvent.GetParamsValue<int>(1);
            }
            
            GameObject obj = GetGeteObj(objName, GateObjectType.Swtich);
            if (obj == null)
            {
                EGateObject tmpObj = LObjectIndex.GetGateObjectByNameAndType(objName, GateObjectType.Swtich);
                if (tmpObj == null)
                {
                    return;
                }
                bool saveStatus = bool.Parse(tmpObj.Paramet1);

                if (!saveStatus)
                {
                    return;
                }

                IMObjectBase imswtichUnSaved = LMapStatus.FindObjectStatus<IMObjectBase>(objName);
                if (imswtichUnSaved == null)
                {
                    Debug.Log("没找到开关" + objName);
                    return;
                }
                imswtichUnSaved.Tag = tagValue;
                return;
            }
            obj.GetComponent<SwitchObjCtr>().Step(tagValue);
        }

        /// <summary>
        /// Param 0 names a door and param 1, default 1, is the target step. Loaded doors call
        /// DoorObj.Step; unloaded, save-enabled doors get their saved Tag set.
        /// </summary>
        public static void OpenTheDoor(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            GameObject obj = GetGeteObj(objName, GateObjectType.Door);
            int tagValue = 1;
            if (oneEvent.Params.Count > 1)
            {
                tagValue = oneEvent.GetParamsValue<int>(1);
            }
            if (obj == null)
            {
                EGateObject tmpObj = LObjectIndex.GetGateObjectByNameAndType(objName, GateObjectType.Door);
                if (tmpObj == null)
                {
                    return;
                }
                bool saveStatus = bool.Parse(tmpObj.Paramet1);

                if (!saveStatus)
                {
                    return;
                }

                IMObjectBase imDoorUnSaved = LMapStatus.FindObjectStatus<IMObjectBase>(objName);
                if (imDoorUnSaved == null)
                {
                    Debug.Log("没找到门" + objName);
                    return;
                }
                // The saved record is also marked as a door, so its Type is correct even if it was
                // created without one.
                imDoorUnSaved.Type = "Door";
                imDoorUnSaved.Tag = tagValue;
                return;
            }
            obj.GetComponent<DoorObj>().Step(tagValue);
        }

        /// <summary>
        /// Ends a plot scene. It shows the UI root and its camera again, clears UIGlobCtr.pl,
        /// destroys an active plot root, resumes the game and reopens the minimap. Param 0 is
        /// optional, default true. It decides whether drama mode is left too, and is also copied to
        /// the plot root before the root is destroyed.
        /// </summary>
        public static void EscPlot(OneEvent oneEvent)
        {
            bool isExitDramaState = true;
            if (oneEvent.Params.Count> 0)
            {
                isExitDramaState = oneEvent.GetParamsValue<bool>(0);
            }
            GameObject plotRoot = GameObject.Find("PlotRoot(Clone)");
            GameObject ui = GameObject.Find("UI Root");

            if (ui == null)
            {
                Debug.Log("Can not find Uiroot");
            }

            GameObject gateCamera = LWeather.GetGateCamera();
            if (gateCamera == null)
            {
                Debug.Log("Can not find MainCamera");
            }

            // A Unity object converts to false when missing or destroyed, so this test covers
            // both. An inactive plot root is neither updated nor destroyed.
            if (plotRoot && plotRoot.activeSelf)
            {
                plotRoot.GetComponent<PlotRootCtr>().IsExitDramaState = isExitDramaState;
            }

            // Child 0 of "UI Root" is reactivated first, so GetComponentInChildren on the next
            // line, which skips inactive children by default, can find the camera.
            ui.transform.GetChild(0).gameObject.SetActive(true);
            ui.GetComponentInChildren<Camera>().enabled = true;
            ui.GetComponent<UIGlobCtr>().pl = null;
            if (plotRoot && plotRoot.activeSelf)
            {
                GameObject.DestroyObject(plotRoot);

            }
            // Resume always runs; SetDrama(false) runs after it only when param 0 is true.
            LGame.Resume(null, true, true);

            if (isExitDramaState)
            {
                LGame.SetDrama(false);
            }
            MiniMapCtr.Open(false);
        }

        /// <summary>
        /// Param 0 is the object name and param 1 the Animator state name passed to Animator.Play.
        /// </summary>
        public static void PlayAnimator(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            string motionName = oneEvent.GetParamsValue<string>(1);

            GameObject obj = GameObject.Find(oneEvent.GetParamsValue<string>(0));
            if (obj == null)
            {
                Debug.Log("PlayAnimator Can not find Obj " + objName);
                return;
            }

            Animator animator = obj.GetComponent<Animator>();

            if (animator == null)
            {
                Debug.Log("PlayAnimator Can not find Animation ctr");
                return;
            }

            animator.Play(motionName);
        }

        /// <summary>
        /// Params: 0 object name, 1 action name, 2 action parameter, 3 optional MoveType name,
        /// default None, 4 an instruction flag, and 5 an optional flag, default true, for playing
        /// the next order. The event id is passed so AIContorller can tie the action back to this
        /// event.
        /// </summary>
        public static void StoryAction(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            string actionName = oneEvent.GetParamsValue<string>(1);
            string actionParam = oneEvent.GetParamsValue<string>(2);
            MoveType moveType = MoveType.None;
            if (!string.IsNullOrEmpty(oneEvent.GetParamsValue<string>(3)))
            {
                // Param 3 must be an exact MoveType member name, or Enum.Parse throws.
                moveType = (MoveType)Enum.Parse(typeof(MoveType), oneEvent.GetParamsValue<string>(3));
            }

            bool isInstruction = oneEvent.GetParamsValue<bool>(4);

            bool isOrderPlayNext = true;
            if (!string.IsNullOrEmpty(oneEvent.GetParamsValue<string>(5)))
            {
                isOrderPlayNext = oneEvent.GetParamsValue<bool>(5);
            }

            GameObject obj = GameObject.Find(objName);
            if (obj == null)
            {
                Debug.Log("StoryAction Can not find Obj " + objName);
                return;
            }


            AIContorller.ObjAction(obj, actionName, actionParam, moveType, oneEvent.ID, isInstruction,isOrderPlayNext);
        }

        /// <summary>
        /// Params: 0 text, 1 sound, 2 speaker name. A new empty GameObject gets a TextStory set up
        /// with these and the event id, and is handed to UIGlobCtr as ssu for the UI to pick up.
        /// </summary>
        public static void StorySay(OneEvent oneEvent)
        {
            string sayText = oneEvent.GetParamsValue<string>(0);
            string saySound = oneEvent.GetParamsValue<string>(1);
            string objName = oneEvent.GetParamsValue<string>(2);

            GameObject obj = new GameObject();
            TextStory ts = obj.AddComponent<TextStory>();
            // SayObj is the new holder object itself, not the speaker; the speaker is known only
            // by SayObjName.
            ts.SayObj = obj;
            ts.SayContent = sayText;
            ts.SaySound = saySound;
            ts.SayObjName = objName;
            ts.OneEventID = oneEvent.ID;

            if (obj.GetComponent<AIContorller>() != null)
            {
                obj.GetComponent<AIContorller>().imNPC.SetTalk(true);
            }

            GameObject ui = GameObject.Find("UI Root");
            UIGlobCtr globCtr = ui.GetComponent<UIGlobCtr>();
            globCtr.ssu = obj;
        }

        /// <summary>
        /// Param 0 is a world position written as "x*y*z", for example "1.5*0*-3". float.Parse
        /// uses the invariant culture's decimal separator.
        /// </summary>
        public static void CameraFocus(OneEvent oneEvent)
        {
            // Any exception from getting the camera or its component, including a null camera, is
            // caught, logged, and ends the handler before any parameter is parsed.
            GamePlayCameraCtr cameraCtr;
            try
            {
                cameraCtr = LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>();
            }
            catch
            {
                Debug.Log("Faid to find main camera!");
                return;
            }

            string fiocusPosition = oneEvent.GetParamsValue<string>(0);
            float focusTime = oneEvent.GetParamsValue<float>(1);
            float maxMoveSpeed = oneEvent.GetParamsValue<float>(2);
            // The string is split three times, once per axis. Fewer than three '*' parts throw an
            // index exception, and extra parts are ignored.
            Vector3 fiocus = new Vector3(
                float.Parse(fiocusPosition.Split('*')[0], CultureInfo.InvariantCulture),
                float.Parse(fiocusPosition.Split('*')[1], CultureInfo.InvariantCulture),
                float.Parse(fiocusPosition.Split('*')[2], CultureInfo.InvariantCulture)
                );
            cameraCtr.SetCameraFocus(fiocus, focusTime, true, maxMoveSpeed, true);
        }

        /// <summary>
        /// Focus is the named object's position plus an "x*y*z" offset from param 1. Param 3 is the
        /// camera's maximum move speed.
        /// </summary>
        public static void CameraFocusObj(OneEvent oneEvent)
        {
            // Same camera lookup as CameraFocus. Here the named object must exist: GameObject.Find
            // returning null makes the position read throw, and that read is outside the try.
            GamePlayCameraCtr cameraCtr;
            try
            {
                cameraCtr = LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>();
            }
            catch
            {
                Debug.Log("Faid to find main camera!");
                return;
            }

            string objName = oneEvent.GetParamsValue<string>(0);

            string fiocusOffset = oneEvent.GetParamsValue<string>(1);
            float focusTime = oneEvent.GetParamsValue<float>(2);
            float maxMoveSpeed = oneEvent.GetParamsValue<float>(3);
            GameObject obj = GameObject.Find(objName);
            Vector3 fiocus = obj.transform.position;
            // The offset is added in world space. For example, an object at (10,0,5) with "0*2*0"
            // gives a focus of (10,2,5).
            fiocus += new Vector3(
                float.Parse(fiocusOffset.Split('*')[0], CultureInfo.InvariantCulture),
                float.Parse(fiocusOffset.Split('*')[1], CultureInfo.InvariantCulture),
                float.Parse(fiocusOffset.Split('*')[2], CultureInfo.InvariantCulture)
                );
            cameraCtr.SetCameraFocus(fiocus, focusTime, true, maxMoveSpeed, true);
        }

        /// <summary>
        /// Param 0 is a task id. Its rewards are granted through TaskGetRewards with a fresh
        /// TaskContext.
        /// </summary>
        public static void HandoverTask(OneEvent oneEvent)
        {
            int taskId = oneEvent.GetParamsValue<int>(0);
            TaskContext context = new TaskContext();
            LPlayerTaskStatus.TaskGetRewards(context, taskId);
        }

        /// <summary>
        /// Param 0 is the story id, param 1 an optional delay in seconds, and param 2 an optional
        /// skip flag. The id and flag are stored on UIGlobCtr before BeginStory is called, because
        /// BeginStory takes no arguments and reads them from there.
        /// </summary>
        public static void BeginStory(OneEvent oneEvent)
        {
            int storyid = oneEvent.GetParamsValue<int>(0);
            float delay = 0.0f;
            if (oneEvent.Params.Count > 1)
            {
                delay = oneEvent.GetParamsValue<float>(1);
            }

            // When param 2 is missing, the skip flag is reset to false, so a skippable earlier
            // story doesn't make this one skippable.
            if (oneEvent.Params.Count > 2)
            {
                UIGlobCtr.Instance.BeginStoryCanSkip = oneEvent.GetParamsValue<bool>(2);
            }
            else
            {
                UIGlobCtr.Instance.BeginStoryCanSkip = false;
            }

            UIGlobCtr.Instance.BeginStoryID = storyid;
            // A zero delay starts at once. Any other value goes through MonoBehaviour.Invoke by
            // method name, so the story starts after that many seconds of scaled time.
            if (delay == 0)
            {
                UIGlobCtr.Instance.BeginStory();
            }
            else
            {
                UIGlobCtr.Instance.Invoke("BeginStory", delay);
            }
        }

        /// <summary>
        /// Param 0 names an NPC gate object and param 1 is the camp as an integer, cast to
        /// CampType. Both the AI's initial side and the live role status are set, so current
        /// behaviour and later AI resets agree.
        /// </summary>
        public static void ChangeSide(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            int side = oneEvent.GetParamsValue<int>(1);
            GameObject obj = GetGeteObj(objName, GateObjectType.NPC);
            CharInstanceModel cim = obj.GetComponent<CharInstanceModel>();
            if (cim == null)
            {
                Debug.Log("CharInstanceModel Can not find Obj " + objName);
                return;
            }
            obj.GetComponent<AIContorller>().InitSideNum = (CampType)side;
            cim.RoleStatus.SideNum = (CampType)side;
        }

        /// <summary>
        /// Param 0 names a character, param 1 is the HP change and param 2 sets IsDead directly. A
        /// positive change is scaled by the ReplyPropAddPercent status: 100 with 0.2 gives 120. A
        /// negative change is applied unscaled.
        /// </summary>
        public static void ChangeHP(OneEvent oneEvent)
        {
            string charName = oneEvent.GetParamsValue<string>(0);
            int hpChange = oneEvent.GetParamsValue<int>(1);
            bool isDead = oneEvent.GetParamsValue<bool>(2);
            GameObject obj = GameObject.Find(charName);
            if (obj == null)
            {
                Debug.Log("ChangeHP Can not find Obj " + charName);
                return;
            }
            IMRole role = obj.GetComponent<CharInstanceModel>().RoleStatus;
            if (hpChange > 0)
            {
                float replyAddPercent = (float)Status.TriggerStatusByReturnValue(StatusFuncType.ReplyPropAddPercent, obj, null, null);
                // The bonus is truncated to int before it is added: 15 with 0.25 adds 3, giving
                // 18.
                hpChange += (int)(hpChange * replyAddPercent);

            }
            role.AddCurHP(hpChange);
            role.IsDead = isDead;

        }

        /// <summary>
        /// Params: 0 flat amount, 1 fraction of LifeLimit, last a HUD name. The amount is flat +
        /// LifeLimit × fraction; for example 50 + 1000 × 0.1 = 150. Heals are scaled by
        /// ReplyPropAddPercent and shown with HpFace style 3; damage is shown with style 1.
        /// </summary>
        public static void SelfChangeHP(OneEvent oneEvent)
        {
            CharInstanceModel cim = oneEvent.Sender.GetComponent<CharInstanceModel>();
            float plusValue = oneEvent.GetParamsValue<float>(0);
            float percentValue = oneEvent.GetParamsValue<float>(1);
            plusValue += cim.RoleStatus.FightAttribute.LifeLimit * percentValue;
            // The HUD name is taken from the last parameter, whatever the count, so it must always
            // come last.
            string hpUIName = oneEvent.GetParamsValue<string>(oneEvent.Params.Count - 1);
            GameObject hudObj = null;

            if (!string.IsNullOrEmpty(hpUIName))
            {
                hudObj = GameObject.Find(hpUIName);
            }

            if (plusValue > 0)
            {
                float replyAddPercent = (float)Status.TriggerStatusByReturnValue(StatusFuncType.ReplyPropAddPercent, oneEvent.Sender, null, null);
                // The heal bonus stays a float until the cast below: 150 with 0.2 gives 180.
                plusValue += plusValue * replyAddPercent;

                cim.RoleStatus.AddCurHP((int)plusValue);
                SkillEventsAct.HpFace(3, oneEvent.Sender.transform.position, (int)plusValue, false);
            }
            else
            {
                cim.RoleStatus.AddCurHP((int)plusValue);
                // The last HpFace argument is true only when the sender is tagged "Player".
                SkillEventsAct.HpFace(1, oneEvent.Sender.transform.position, (int)plusValue, oneEvent.Sender.tag == "Player" ? true : false);
            }

            // For non-players, the enemy HP bar is updated only when the role isn't a Boss and the
            // current player has the VisiableEneymeHP status.
            if (oneEvent.Sender.tag != "Player")
            {
                // The role entry is found by the sender's CharCtr role name, so any non-player
                // sender must have a CharCtr.
                string roleName = oneEvent.Sender.GetComponent<CharCtr>().m_RoleName;
                ERole role = LObjectIndex.GetRoleByRoleName(roleName);

                // 如果是最终btoss则不显示
                if (role.Type == CharType.Boss)
                {
                    return;
                }

                float curhp = cim.RoleStatus.CurHP;
                float lifelimit = cim.RoleStatus.FightAttribute.LifeLimit;
                string name = oneEvent.Sender.name;

                // 玩家状态是否显示boss血量
                if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.VisiableEneymeHP))
                {
                    SkillEventsAct.EnemyHpUi(curhp, lifelimit, name, oneEvent.Sender);
                }
            }
        }

        /// <summary>
        /// Param 0 is the status id. The status is added to the sender, or to the current player
        /// when there is no sender, with that character as both caster and target. OtherPars[1],
        /// when present, gives the source type, default 0.
        /// </summary>
        public static void AddStatus(OneEvent oneEvent)
        {
            int statusID = oneEvent.GetParamsValue<int>(0);

            // When the event comes from a parent status (MasterID > 0), the new status is recorded
            // as the parent's extra status. This happens only if the parent has none yet and the
            // new status's LastTime is above 100000. The first qualifying status wins, and later
            // ones don't replace it.
            if (oneEvent.MasterID > 0)
            {
                CharStatusRes parentsStatus = Status.GetStatus(oneEvent.Sender, oneEvent.MasterID);
                ECharStatusModel status = LBase.Get<ECharStatusModel>(statusID);
                if (parentsStatus != null && parentsStatus.m_ExtrasStatusID == 0 && status != null && status.LastTime > 100000)
                {
                    parentsStatus.m_ExtrasStatusID = statusID;
                }
            }

            int SourceType = 0;

            if (oneEvent.OtherPars.Count > 1)
            {
                SourceType = oneEvent.GetOtherParamsValue<int>(1);
            }

            if ( oneEvent.Sender == null)
            {
                GameObject player = LPlayerStatus.GetCurrentPlayer();
                Status.AddStatusToChar(player, player, statusID, SourceType);
            }
            else
            {
                Status.AddStatusToChar(oneEvent.Sender, oneEvent.Sender, statusID, SourceType);
            }
        }

        public static void PlayerAddStatus(OneEvent oneEvent)
        {
            int statusID = oneEvent.GetParamsValue<int>(0);
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            if (player != null)
            {
                Status.AddStatusToChar(player, player, statusID);
            }
        }

        /// <summary>
        /// 在对应对象上播放特效
        /// </summary>
        /// <param name="oneEvent"></param>
        public static void PlayEffectBindObj(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);

            GameObject obj = GameObject.Find(objName);

            // The event is rewrapped as a SkillEvent named PlayEffectBindObj, and params 1 to 7
            // are copied in order, three strings then four ints, so SkillEventsAct handles it as
            // if a skill had raised it. The named object from param 0 becomes the target.
            SkillEventAnalysisInfo seaInfo = new SkillEventAnalysisInfo();
            seaInfo.EventType = EventFunctionType.SkillEvent.ToString();
            seaInfo.EventName = ParmaEventType.PlayEffectBindObj.ToString();
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<string>(1));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<string>(2));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<string>(3));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<int>(4));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<int>(5));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<int>(6));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<int>(7));

            SkillEventsAct.ExecuteEvent(seaInfo, null, obj, null, null);
        }

        /// <summary>
        /// 在指定位置播放特效
        /// </summary>
        /// <param name="oneEvent"></param>
        public static void PlayEffectOnPosition(OneEvent oneEvent)
        {
            // Same rewrapping as PlayEffectBindObj, using the PlayEffectByPos event name. Params 0
            // to 5 are copied as two strings, three floats and one int, and the sender is the
            // target.
            SkillEventAnalysisInfo seaInfo = new SkillEventAnalysisInfo();
            seaInfo.EventType = EventFunctionType.SkillEvent.ToString();
            seaInfo.EventName = ParmaEventType.PlayEffectByPos.ToString();
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<string>(0));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<string>(1));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<float>(2));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<float>(3));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<float>(4));
            seaInfo.EventParams.Add(oneEvent.GetParamsValue<int>(5));

            SkillEventsAct.ExecuteEvent(seaInfo, null, oneEvent.Sender, null, null);
        }

        /// <summary>
        /// Params: 0 object name, 1 clip name, 3 to 5 a position, 6 and 7 an optional pitch range,
        /// default 1, and 8 an optional mute flag, default true. Param 2 is not read.
        /// </summary>
        public static void PlaySoundEffect(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            string soundName = oneEvent.GetParamsValue<string>(1);

            float posx = oneEvent.GetParamsValue<float>(3);
            float posy = oneEvent.GetParamsValue<float>(4);
            float posz = oneEvent.GetParamsValue<float>(5);

            float picthMin = 1.0f;
            // Each optional value must exist and be non-empty; otherwise its default is kept.
            if (oneEvent.Params.Count > 6 && !string.IsNullOrEmpty(oneEvent.GetParamsValue<string>(6)))
            {
                picthMin = oneEvent.GetParamsValue<float>(6);
            }
            float picthMax = 1.0f;
            if (oneEvent.Params.Count > 7 && !string.IsNullOrEmpty(oneEvent.GetParamsValue<string>(7)))
            {
                picthMax = oneEvent.GetParamsValue<float>(7);
            }

            bool isMute = true;
            if (oneEvent.Params.Count > 8 && !string.IsNullOrEmpty(oneEvent.GetParamsValue<string>(8)))
            {
                isMute = oneEvent.GetParamsValue<bool>(8);
            }
            // UnityEngine.Random.Range with floats may return either bound, so a min and max of
            // 0.9 and 1.1 give a pitch in that closed range; equal bounds give that pitch.
            float picth = UnityEngine.Random.Range(picthMin, picthMax);
            GameObject obj = GameObject.Find(objName);
            // A position of exactly (0,0,0) means "play on the named object". Any other position
            // plays the clip at that point.
            if (posx == 0 && posy == 0 && posz == 0)
            {
                GameObject soundObj = Sound.PlaySoundEffect(soundName, obj, true, "SoundClips/Scene/", 0, 0, 0, picth, isMute);
                // In both branches the returned sound object is then parented under the sound
                // listener and set to local (0, 0.5, 0), so it ends up just above the listener.
                soundObj.transform.parent = LWeather.GetSoundListener().transform;
                soundObj.transform.localPosition = new UnityEngine.Vector3(0, 0.5f, 0);
            }
            else
            {
                Vector3 pos = new Vector3(posx, posy, posz);
                GameObject soundObj = Sound.PlaySoundEffect(soundName, pos, true, "SoundClips/Scene/", picth,0, -1);
                soundObj.transform.parent = LWeather.GetSoundListener().transform;
                soundObj.transform.localPosition = new UnityEngine.Vector3(0, 0.5f, 0);
            }

        }



        /// <summary>
        /// Params: 0 object name, 1 power, 2 radius. The named object's FracturedObject explodes at
        /// the object's own position; the object and the component must both exist.
        /// </summary>
        public static void ObjectExplode(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            float explosivePower = oneEvent.GetParamsValue<float>(1);
            float explosiveRadius = oneEvent.GetParamsValue<float>(2);
            GameObject obj = GameObject.Find(objName);
            FracturedObject fracturedObject = obj.GetComponent<FracturedObject>();
            fracturedObject.Explode(obj.transform.position, explosivePower, explosiveRadius, true, true, true, true);
        }

        /// <summary>
        /// Params: 0 object name, 1 DOTween Ease name, 2 target local position "x*y*z", 3 duration,
        /// 4 and 5 explosion power and radius. The object tweens to the position, and when the
        /// tween completes it explodes and is destroyed, but only if it has a FracturedObject.
        /// </summary>
        public static void ObjectMove(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            string easeName = oneEvent.GetParamsValue<string>(1);
            string positionInfo = oneEvent.GetParamsValue<string>(2);
            float timeInfo = oneEvent.GetParamsValue<float>(3);
            Vector3 move = new Vector3(
                float.Parse(positionInfo.Split('*')[0], CultureInfo.InvariantCulture),
                float.Parse(positionInfo.Split('*')[1], CultureInfo.InvariantCulture),
                float.Parse(positionInfo.Split('*')[2], CultureInfo.InvariantCulture)
                );

            float explosivePower = oneEvent.GetParamsValue<float>(4);
            float explosiveRadius = oneEvent.GetParamsValue<float>(5);

            GameObject obj = GameObject.Find(objName);
            // The ease name must match an Ease member exactly, or Enum.Parse throws before the
            // tween starts.
            obj.transform.DOLocalMove(move, timeInfo, false).SetEase((Ease)Enum.Parse(typeof(Ease), easeName)).OnComplete(() =>
            {
                FracturedObject fracturedObject = obj.GetComponent<FracturedObject>();
                if (fracturedObject != null)
                {
                    fracturedObject.Explode(obj.transform.position, explosivePower, explosiveRadius, true, true, true, true);
                    GameObject.DestroyObject(obj);
                }
            });
        }

        public static void SetWeather(OneEvent oneEvent)
        {
        }

        /// <summary>
        /// Opens the store UI for the store id in param 0, unless a "StoreUI(Clone)" already
        /// exists. The prefab path ends in the current language code, so one prefab per language is
        /// loaded.
        /// </summary>
        public static void OpenStore(OneEvent oneEvent)
        {
            GameObject store = GameObject.Find("StoreUI(Clone)");
            if (store == null)
            {
                GameObject storeControler = UnityEngine.Object.Instantiate(GameResource.Load("Prefabs/UI/StoreUI_" + LGame.CurrentLanguage)) as GameObject;
                storeControler.name = "StoreUI(Clone)";
                storeControler.GetComponent<StoreCtr>().storeID = oneEvent.GetParamsValue<int>(0);
                storeControler.SetActive(true);
                UIGlobCtr controller = UIGlobCtr.Instance;
                if (controller != null)
                {
                    // The store is registered in UIList, and the plot UI is turned off so both
                    // don't show at once.
                    controller.UIList.Add(storeControler);
                    controller.SetPlotUI(false);
                }
            }
        }

        /// <summary>
        /// Hides the current plot's first child, then builds the boss intro UI. Param 0 is the boss
        /// name, shown wrapped in "[i]…[/i]" markup, param 1 the start time and param 2 the destroy
        /// time, all set on the ShowBossUI at child 1 of the prefab.
        /// </summary>
        public static void ShowBoss(OneEvent oneEvent)
        {
            GameObject uiRoot = GameObject.Find("UI Root");
            GameObject plot = uiRoot.GetComponent<UIGlobCtr>().pl;
            if (plot != null)
            {
                plot.transform.GetChild(0).gameObject.SetActive(false);
            }

            GameObject showBoss = UnityEngine.Object.Instantiate(GameResource.Load("Prefabs/UI/ShowBoss")) as GameObject;
            showBoss.name = "ShowBossUI";
            showBoss.transform.GetChild(1).GetComponent<ShowBossUI>().BossNameLable = "[i]" + oneEvent.GetParamsValue<string>(0) + "[/i]";
            showBoss.transform.GetChild(1).GetComponent<ShowBossUI>().StartTime = oneEvent.GetParamsValue<float>(1);
            showBoss.transform.GetChild(1).GetComponent<ShowBossUI>().DestoryTimePZ = oneEvent.GetParamsValue<float>(2);
        }

        /// <summary>
        /// Shows the UI root and camera, hides the plot's first grandchild, and creates the smithy
        /// UI for the smithy id in param 0, unless one named "UISmithy" exists. When one exists,
        /// only the visibility changes happen.
        /// </summary>
        public static void OpenFormulaStore(OneEvent oneEvent)
        {
            GameObject uiSmithy = GameObject.Find("UISmithy");
            GameObject ui = GameObject.Find("UI Root");

            if (ui == null)
            {
                Debug.Log("Can not find Uiroot");
            }

            ui.transform.GetChild(0).gameObject.SetActive(true);
            ui.GetComponentInChildren<Camera>().enabled = true;

            GameObject plot = ui.GetComponent<UIGlobCtr>().pl;
            if (plot != null)
            {
                plot.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            }


            if (uiSmithy == null)
            {
                GameObject smithy = UnityEngine.Object.Instantiate(GameResource.Load("Prefabs/UI/UISmithy")) as GameObject;
                smithy.name = "UISmithy";
                smithy.GetComponent<SmithyCtr>().SmithyID = oneEvent.GetParamsValue<int>(0);
                ui.GetComponent<UIGlobCtr>().SmithyUI = smithy;
                // The UIList registration goes through FindObjectOfType rather than the "UI Root"
                // object found above; the two are only the same when one UIGlobCtr exists.
                UIGlobCtr globCtr = (UIGlobCtr)UnityEngine.Object.FindObjectOfType(typeof(UIGlobCtr));
                globCtr.UIList.Add(smithy);
            }
        }

        /// <summary>
        /// Params: 0 character name, 1 motion name, 2 fade length, 3 optional flag, default true,
        /// for returning to standby afterwards. The character needs a CharCtr and a CharSkillCtr.
        /// </summary>
        public static void ForcePlayMotion(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            string motionName = oneEvent.GetParamsValue<string>(1);
            float fadeLength = oneEvent.GetParamsValue<float>(2);

            bool autoToStandBy = true;
            // Params[3] is checked as a raw string here, so a present but empty value keeps the
            // default.
            if (oneEvent.Params.Count > 3 && !string.IsNullOrEmpty(oneEvent.Params[3]))
            {
                autoToStandBy = oneEvent.GetParamsValue<bool>(3);
            }

            GameObject obj = GameObject.Find(objName);
            if (obj == null)
            {
                Debug.Log("can not find obj " + objName);
                return;
            }

            CharCtr charCtr = obj.GetComponent<CharCtr>();
            if (charCtr == null)
            {
                Debug.Log("can not find CharCtr ");
                return;
            }
            // An AI character is put in its force-play state first, so its AI doesn't override the
            // motion.
            if (obj.GetComponent<AIContorller>() != null)
            {
                obj.GetComponent<AIContorller>().SetForcePlayMotionState();
            }
            // The standby timeout is turned off so the forced motion isn't cut short by an
            // automatic return to standby.
            charCtr.GetCharStateParams().TimeOutPlayStandBy = false;

            // 终断技能
            obj.GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);

            // The callback runs when the motion finishes; standby is played only if param 3
            // allowed it.
            charCtr.ForcePlayMotion(motionName, fadeLength, () =>
            {
                if (autoToStandBy)
                {
                    charCtr.PlayStandBy();
                }
            });
        }

        /// <summary>
        /// Undoes the AI side of ForcePlayMotion. Characters without AIContorller are left as they
        /// are, and the standby timeout flag set there is not restored here.
        /// </summary>
        public static void CancelForcePlayMotion(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            GameObject obj = GameObject.Find(objName);
            if (obj == null)
            {
                Debug.Log("can not find obj " + objName);
                return;
            }

            if (obj.GetComponent<AIContorller>() != null)
            {
                obj.GetComponent<AIContorller>().CancelForcePlayMotionState();
            }
        }

        /// <summary>
        /// Needs at least 5 params: 0 LockType name, 1 fail time, 2 required prop id, 3 a field
        /// string, 4 an event id. The lock UI opens only if none exists and the player has the
        /// prop; prop id 0 means no prop is needed. The sender's name is stored as DoorName.
        /// </summary>
        public static void OpenLock(OneEvent oneEvent)
        {
            if (oneEvent.Params.Count < 5)
            {
                Debug.Log("Invalid OpenLock Params");
                return;
            }

            GameObject lockObj = GameObject.Find("SuoUI(Clone)");
            if (lockObj == null)
            {
                ELock lockInfo = new ELock();
                lockInfo.Type = (LockType)Enum.Parse(typeof(LockType), oneEvent.GetParamsValue<string>(0));
                lockInfo.FailTime = oneEvent.GetParamsValue<float>(1);
                lockInfo.PropID = oneEvent.GetParamsValue<int>(2);
                lockInfo.field = oneEvent.GetParamsValue<string>(3);
                lockInfo.EventID = oneEvent.GetParamsValue<int>(4);
                if (oneEvent.Sender)
                {
                    lockInfo.DoorName = oneEvent.Sender.name;
                }
                // GetPropNum is not called when the prop id is 0, because the first test already
                // passes.
                if (lockInfo.PropID == 0 || LPlayerPropsStatus.GetPropNum(lockInfo.PropID) > 0)
                {
                    GameObject lockControler = UnityEngine.Object.Instantiate(GameResource.Load("Prefabs/UI/SuoUI")) as GameObject;
                    lockControler.name = "SuoUI(Clone)";
                    lockControler.GetComponent<LockCtr>().lockInfo = lockInfo;
                    lockControler.SetActive(true);
                    UIGlobCtr.Instance.UIList.Add(lockControler);
                }
                else
                {
                    // The error text is chosen by CurrentLanguage: "CH" gets the Chinese text, any
                    // other value the English one.
                    LPlayerStatus.ShowErrorTip(LGame.CurrentLanguage=="CH"? "缺少" + LPlayerPropsStatus.GetPropName(lockInfo.PropID) + ", 无法打开": "It cannot be opened without " + LPlayerPropsStatus.GetPropName(lockInfo.PropID));
                }
            }
        }

        /// <summary>
        /// Needs at least 3 params: 0 an integer lock type, 1 a field string and 2 an event id.
        /// They are passed to CodeLockCtr.SetLockInfo, which sits on a child of the prefab. Only
        /// one code lock UI exists at a time.
        /// </summary>
        public static void OpenCodeLock(OneEvent oneEvent)
        {
            if (oneEvent.Params.Count < 3)
            {
                Debug.Log("Invalid OpenCodeLock Params");
                return;
            }

            GameObject codeObj = GameObject.Find("CodedLock(Clone)");
            if (codeObj == null)
            {
                int lockType = oneEvent.GetParamsValue<int>(0);
                string field = oneEvent.GetParamsValue<string>(1);
                int EventID = oneEvent.GetParamsValue<int>(2);
                GameObject codeControler = UnityEngine.Object.Instantiate(GameResource.Load("Prefabs/UI/CodedLock")) as GameObject;
                codeControler.name = "CodedLock(Clone)";
                codeControler.GetComponentInChildren<CodeLockCtr>().SetLockInfo(lockType, EventID, field);
                codeControler.SetActive(true);
                UIGlobCtr.Instance.UIList.Add(codeControler);

            }
        }

        /// <summary>
        /// Param 0 names the object and param 1 is an "x*y*z" local position, set at once without a
        /// tween. The position is relative to the object's parent.
        /// </summary>
        public static void ObjectPosition(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            string positionInfo = oneEvent.GetParamsValue<string>(1);

            GameObject obj = GameObject.Find(objName);
            if (obj == null)
            {
                Debug.Log("not find obj:" + objName);
                return;
            }
            Vector3 pos = new Vector3(
                float.Parse(positionInfo.Split('*')[0], CultureInfo.InvariantCulture),
                float.Parse(positionInfo.Split('*')[1], CultureInfo.InvariantCulture),
                float.Parse(positionInfo.Split('*')[2], CultureInfo.InvariantCulture)
                );
            obj.transform.localPosition = pos;
        }

        /// <summary>
        /// Param 0 is an "x*y*z" local position and param 1 a delay in seconds. The move runs as a
        /// coroutine on the player's CharCtr, so it is tied to that component.
        /// </summary>
        public static void PlayerBack(OneEvent oneEvent)
        {
            string positionInfo = oneEvent.GetParamsValue<string>(0);
            float lazyTime = oneEvent.GetParamsValue<float>(1);
            Vector3 pos = new Vector3(
                float.Parse(positionInfo.Split('*')[0], CultureInfo.InvariantCulture),
                float.Parse(positionInfo.Split('*')[1], CultureInfo.InvariantCulture),
                float.Parse(positionInfo.Split('*')[2], CultureInfo.InvariantCulture)
                );

            GameObject obj = LPlayerStatus.GetCurrentPlayer();
            obj.GetComponent<CharCtr>().StartCoroutine(PlayerBackTo(obj, pos, lazyTime));
        }

        /// <summary>
        /// Waits lazyTime seconds of scaled time, then sets the local position. Unity stops the
        /// coroutine if the CharCtr's object is disabled or destroyed first, and then the move
        /// never happens.
        /// </summary>
        public static IEnumerator PlayerBackTo(GameObject obj, Vector3 position, float lazyTime)
        {
            yield return new WaitForSeconds(lazyTime);
            obj.transform.localPosition = position;
        }

        /// <summary>
        /// Fires a missile from the sender. A sender without CharCtr uses a shared hidden launcher
        /// character, created once as "LaunchMissileShareChar" and found by name on later calls.
        /// The missile event params are "childnode" followed by every param of this event in order.
        /// </summary>
        public static void LaunchMissile(OneEvent oneEvent)
        {
            GameObject launcher = null;
            if (oneEvent.Sender.GetComponent<CharCtr>() == null)
            {
                launcher = GameObject.Find("LaunchMissileShareChar");
                if (launcher == null)
                {
                    launcher = new GameObject();
                    launcher.layer = (int)ModelLayer.Character;
                    launcher.name = "LaunchMissileShareChar";
                    // The shared launcher takes its role name from role entry 8; InitRoleData then
                    // sets up its stats.
                    ERole role = LBase.Get<ERole>(8);
                    CharCtr ctr = launcher.AddComponent<CharCtr>();
                    ctr.m_RoleName = role.RoleName;
                    ctr.IsStatic = true;
                    LPlayerStatus.InitRoleData(launcher, 1);
                }
            }
            else
            {
                launcher = oneEvent.Sender;
            }
            SkillEventAnalysisInfo info = new SkillEventAnalysisInfo();

            info.EventParams.Add("childnode");
            // The literal is added first, so this event's param i becomes missile param i + 1.
            oneEvent.Params.ForEach(p =>
            {
                info.EventParams.Add(p);
            });
            LGameObjectManager.CreatObjectMultiple(launcher, oneEvent.Sender, info, launcher.GetComponent<CharCtr>(), null);
        }

        /// <summary>
        /// Params: 0 flat MP, 1 fraction of EnergyLimit, 2 optional effect name, 3 optional node
        /// list. The change is flat + EnergyLimit × fraction; a gain is scaled by
        /// ReplyPropAddPercent. The result is clamped to [0, EnergyLimit]. For example, 90 current
        /// with +30 and a limit of 100 gives 100.
        /// </summary>
        public static void SelfChangeMP(OneEvent oneEvent)
        {
            CharInstanceModel cim = oneEvent.Sender.GetComponent<CharInstanceModel>();
            float plusValue = oneEvent.GetParamsValue<float>(0);
            float percentValue = oneEvent.GetParamsValue<float>(1);

            string AccuNodeName = null;
            if (oneEvent.Params.Count > 2)
            {
                AccuNodeName = oneEvent.GetParamsValue<string>(2);
            }

            string effectNodeName = null;
            if (oneEvent.Params.Count > 3)
            {
                effectNodeName = oneEvent.GetParamsValue<string>(3);
            }

            plusValue += cim.RoleStatus.FightAttribute.EnergyLimit * percentValue;
            if (plusValue > 0)
            {
                float replyAddPercent = (float)Status.TriggerStatusByReturnValue(StatusFuncType.ReplyPropAddPercent, oneEvent.Sender, null, null);
                plusValue += plusValue * replyAddPercent;
            }
            if (cim != null)
            {
                if (oneEvent.MasterID > 0)
                {
                    CharStatusRes masterStatus = Status.GetStatus(oneEvent.Sender, oneEvent.MasterID);
                    // && binds tighter than ||, so this reads: (master status found with no caster
                    // skill and no HitTagger) or a prop event. The whole test runs only when
                    // MasterID > 0.
                    if (masterStatus != null && masterStatus.CasterSkillID == 0 && !Status.IsHaveCurStatusFunc(StatusFuncType.HitTagger, masterStatus) || oneEvent.isPropEvent)
                    {
                        // With ERChangeIntoLR, the MP change becomes an HP change instead. A
                        // positive status value replaces the amount, MP is left untouched, and the
                        // method returns before the clamp and the effect.
                        if (cim.IsHaveCurrentStatus(StatusFuncType.ERChangeIntoLR))
                        {
                            float statusValue = (float)Status.TriggerStatusByReturnValue(StatusFuncType.ERChangeIntoLR, oneEvent.Sender, null, null);
                            if (statusValue > 0)
                            {
                                plusValue = statusValue;
                            }
                            cim.RoleStatus.AddCurHP((int)plusValue);
                            SkillEventsAct.HpFace(3, oneEvent.Sender.transform.position, (int)plusValue, false);
                            return;
                        }
                    }
                }

                cim.RoleStatus.CurMP += plusValue;

                // The clamp runs after the add, so a large loss stops at 0 and a large gain at
                // EnergyLimit.
                cim.RoleStatus.CurMP = Mathf.Min((float)cim.RoleStatus.CurMP, cim.RoleStatus.FightAttribute.EnergyLimit);
                cim.RoleStatus.CurMP = Mathf.Max((float)cim.RoleStatus.CurMP, 0);
                PlayEffect(oneEvent.Sender, AccuNodeName, effectNodeName);
            }

        }

        /// <summary>
        /// Param 0 is a MoveType name. Walk turns on walking for the current player, and any other
        /// valid name turns it off. An unknown name makes Enum.Parse throw.
        /// </summary>
        public static void ChangePlayerMoveType(OneEvent oneEvent)
        {
            GameObject obj = LPlayerStatus.GetCurrentPlayer();
            string type = oneEvent.GetParamsValue<string>(0);
            MoveType mt = (MoveType)Enum.Parse(typeof(MoveType), type);
            if (mt == MoveType.Walk)
            {
                obj.GetComponent<CharCtr>().GetCharStateParams().m_IsWalk = true;
            }
            else
            {
                obj.GetComponent<CharCtr>().GetCharStateParams().m_IsWalk = false;
            }
        }

        /// <summary>
        /// The player plays standby only when it is controlled directly, with no AIContorller but
        /// with a CharCtr. Every AIContorller in the scene, the player's included, then drops hand
        /// control.
        /// </summary>
        public static void CancelAllHandControl(OneEvent oneEvent)
        {
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            if (player.GetComponent<AIContorller>() == null && player.GetComponent<CharCtr>() != null)
            {
                player.GetComponent<CharCtr>().PlayStandBy();
            }

            AIContorller[] objlist = UnityEngine.Object.FindObjectsOfType<AIContorller>();
            foreach (AIContorller ai in objlist)
            {
                ai.CancelHandControl(true);
            }
        }

        /// <summary>
        /// Params 0 to 3 are the shake duration, range, Y offset and decay, passed straight to the
        /// camera controller.
        /// </summary>
        public static void ScreenShake(OneEvent oneEvent)
        {
            GamePlayCameraCtr cc = LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>();
            if (cc == null)
            {
                Debug.Log("MainCamera does not have a CameraCtr Component!");
                return;
            }
            float shakeTime = oneEvent.GetParamsValue<float>(0);
            float shakeRange = oneEvent.GetParamsValue<float>(1);
            float shakeOffsetY = oneEvent.GetParamsValue<float>(2);
            float decay = oneEvent.GetParamsValue<float>(3);
            cc.SetCameraShake(shakeTime, shakeRange, shakeOffsetY, decay);
        }

        /// <summary>
        /// Params 0 to 3 are the radial blur switch value, sample distance, sample strength and
        /// duration. The last two arguments are fixed at 0.
        /// </summary>
        public static void RadialBlur(OneEvent oneEvent)
        {
            SharedBattleCtr sbc = SharedBattleCtr.GetSharedBattleCtr();
            if (sbc == null)
            {
                Debug.Log("Find SharedBattleCtr Failed!");
                return;
            }
            float useRadialBlur = oneEvent.GetParamsValue<float>(0);
            float sampleDist = oneEvent.GetParamsValue<float>(1);
            float sampleStrength = oneEvent.GetParamsValue<float>(2);
            float durationTime = oneEvent.GetParamsValue<float>(3);

            sbc.RadialBlur(useRadialBlur, sampleDist, sampleStrength, durationTime, 0f, 0);
        }

        /// <summary>
        /// Param 0 names an object whose ObstacleTrigger component is triggered. The object must
        /// have that component.
        /// </summary>
        public static void ObstacleTrigger(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            GameObject obj = GameObject.Find(objName);
            if (obj == null)
            {
                Debug.Log("ObstacleTrigger event not find " + objName);
                return;
            }
            obj.GetComponent<ObstacleTrigger>().Trigger();
        }

        /// <summary>
        /// Param 0 is a skill clip name, run on the sender through LCharSkillExecutor unless it is
        /// cooling down. OtherPars[0], when present, is the start frame, default 1.
        /// </summary>
        public static void SkillEventTrigger(OneEvent oneEvent)
        {
            string clipName = oneEvent.GetParamsValue<string>(0);

            if (string.IsNullOrEmpty(clipName))
            {
                return;
            }
            // 获取技能相关的角色名
            string roleName = oneEvent.Sender.GetComponent<CharCtr>().m_RoleName;
            string skillRelatedRoleName = LPlayerStatus.GetSkillRelatedRoleName(roleName);
            if (!string.IsNullOrEmpty(skillRelatedRoleName))
            {
                roleName = skillRelatedRoleName;
            }

            // For the current player, a QE replisome skill runs only while a break skill name is
            // set, which blocks it outside that window.
            if (oneEvent.Sender.name == LPlayerStatus.CurrentPlayer)
            {
                ESkills skill = LObjectIndex.GetSkillByClipName(clipName);
                if (skill != null && skill.IsQEReplisome)
                {
                    if (string.IsNullOrEmpty(oneEvent.Sender.GetComponent<CharCtr>().GetCharStateParams().BreakSkillName))
                    {
                        return;
                    }


                }
            }

            // The cooldown is checked for this clip on the sender's CharInstanceModel; the
            // executor uses the sender's own role name, not the related role name found above.
            if (!oneEvent.Sender.GetComponent<CharInstanceModel>().IsCoolingTimeOfNoMotionTime(clipName))
            {
                int frame = 1;
                if (oneEvent.OtherPars.Count > 0)
                {
                    frame = oneEvent.GetOtherParamsValue<int>(0);
                }
                LCharSkillExecutor.Executor(oneEvent.Sender.GetComponent<CharActionCallBacks>(), oneEvent.Sender.GetComponent<CharCtr>().m_RoleName, clipName, 0, frame);
            }
        }

        /// <summary>
        /// Params: 0 object name, 1 MoveType name, 2 WalkTo parameter, 3 story id. The object walks
        /// to the target, and when it arrives a new "StoryObj" starts the story.
        /// </summary>
        public static void BeginStoryAfterMove(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            MoveType moveType = (MoveType)Enum.Parse(typeof(MoveType), oneEvent.GetParamsValue<string>(1));
            string actionParam = oneEvent.GetParamsValue<string>(2);
            int storyID = oneEvent.GetParamsValue<int>(3);


            GameObject obj = GameObject.Find(objName);
            if (obj == null)
            {
                Debug.Log("StoryAction Can not find Obj " + objName);
                return;
            }

            // All-null arguments are passed to StorySayUICtr before the walk starts.
            StorySayUICtr.PlayStorySay(null, null, null);

            // The story object is built in the completion callback, so the story waits until
            // ObjAction reports the walk done.
            AIContorller.ObjAction(obj, "WalkTo", actionParam, moveType, oneEvent.ID, true, true, () =>
            {
                GameObject storyObj = new GameObject();
                storyObj.name = "StoryObj";
                StoryObj so = storyObj.AddComponent<StoryObj>();
                so.SetStory(storyID, false);
            });
        }

        /// <summary>
        /// Param 0 is a camera action id passed to the controller's Play; nothing happens when the
        /// camera has no GamePlayCameraCtr.
        /// </summary>
        public static void CameraPlay(OneEvent oneEvent)
        {
            string actionID = oneEvent.GetParamsValue<string>(0);
            if (LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>() != null)
            {
                LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>().Play(actionID);
            }
        }

        #region 触发器事件

        /// <summary>
        /// Param 0 is the maximum number of drop models and param 1 the '|' list of models. Opening
        /// is delayed by a coroutine on the current gate controller, so it stops if that gate's
        /// object is destroyed before the delay ends.
        /// </summary>
        public static void TreasureBox(OneEvent oneEvent)
        {
            int maxNum = oneEvent.GetParamsValue<int>(0);
            string dropInfo = oneEvent.GetParamsValue<string>(1);
            GateController controller = LMapStatus.GetCurrentGateController();
            controller.StartCoroutine(LazyOpenTreasureBox(oneEvent.Sender, maxNum, dropInfo));
        }

        /// <summary>
        /// Waits a fixed 1.5 s, then opens the box with the values captured at the call.
        /// </summary>
        private static IEnumerator LazyOpenTreasureBox(GameObject sender, int maxNum, string dropInfo)
        {
            yield return new WaitForSeconds(1.5f);
            OpenTreasureBox(sender, maxNum, dropInfo);
        }

        /// <summary>
        /// Rolls drops from up to MaxNum models in dropInfo and merges them. It spawns the drops at
        /// obj when there are any and obj is not null, and returns the merged prop id → count map.
        /// </summary>
        public static Dictionary<int, int> OpenTreasureBox(GameObject obj, int MaxNum, string dropInfo)
        {
            Dictionary<int, int> dicRandomProps = new Dictionary<int, int>();

            string[] modelArray = null;
            if (dropInfo.Contains('|'))
            {
                modelArray = dropInfo.Split('|');

                // MaxNum is clamped to the number of models, so "a|b" with MaxNum 5 rolls both. A
                // MaxNum of 0 or less rolls none and returns an empty map.
                if (MaxNum > modelArray.Length)
                {
                    MaxNum = modelArray.Length;
                }

                // The first roll becomes the map, and later rolls add into it. If model a gives
                // {7:1} and model b gives {7:2, 9:1}, the result is {7:3, 9:1}.
                for (int i = 0; i < MaxNum; i++)
                {
                    if (i == 0)
                    {
                        dicRandomProps = LPlayerStatus.OneModelDropProps(modelArray[i]);
                    }
                    else
                    {
                        Dictionary<int, int> modelDrops = LPlayerStatus.OneModelDropProps(modelArray[i]);
                        foreach (var t in modelDrops)
                        {
                            if (dicRandomProps.ContainsKey(t.Key))
                            {
                                dicRandomProps[t.Key] += t.Value;
                            }
                            else
                            {
                                dicRandomProps.Add(t.Key, t.Value);
                            }
                        }
                    }
                }
            }
            else
            {
                // A single model without '|' is rolled once, whatever MaxNum is.
                dicRandomProps = LPlayerStatus.OneModelDropProps(dropInfo);
            }

            if (dicRandomProps.Count > 0 && obj != null)
            {

                LPlayerStatus.CreatDropProps(obj, dicRandomProps, false);
            }
            return dicRandomProps;
        }
        #endregion

        #region "其他事件"
        /// <summary>
        /// Lets the current player use QE skills; does nothing if no object has the player's name.
        /// </summary>
        public static void QESwitch(OneEvent oneEvent)
        {
            GameObject player = GameObject.Find(LPlayerStatus.CurrentPlayer);
            if (player == null)
            {
                return;
            }

            player.GetComponent<CharInstanceModel>().RoleStatus.CanExcutorQE = true;
        }

        /// <summary>
        /// Param 0 is a status id and param 1 a gold price. Gold is taken and the status added only
        /// when LPlayerStatus.isHaveStatus returns true for that id; no gold check is made here.
        /// </summary>
        public static void BuyBuffer(OneEvent oneEvent)
        {
            GameObject player = GameObject.Find(LPlayerStatus.CurrentPlayer);
            if (player == null)
            {
                return;
            }
            int statusID = oneEvent.GetParamsValue<int>(0);
            int gold = oneEvent.GetParamsValue<int>(1);
            if (LPlayerStatus.isHaveStatus(statusID))
            {
                LPlayerStatus.ChangeGold(-gold);
                Status.AddStatusToChar(player, player, statusID);
            }

        }

        /// <summary>
        /// Param 0 names a prefab under Prefabs/Other/Alpha. The prefab is cloned and placed at the
        /// robot ball if one exists, with the ball hidden while it plays. When the animation
        /// completes, the ball is shown again and given the clone.
        /// </summary>
        public static void PlayRobotBallAnimation(OneEvent oneEvent)
        {
            string animation = oneEvent.GetParamsValue<string>(0);
            GameObject animationObj = RENNETIXResource.Load("Prefabs/Other/Alpha/" + animation) as GameObject;
            if (animationObj == null)
            {
                Debug.Log("Find  Animation failed :" + animation);
                return;
            }

            GameObject Obj = UnityEngine.Object.Instantiate(animationObj);
            Obj.name = animation;
            Obj.transform.localScale = Vector3.one;

            // The prefab's own position is the default, used when there is no robot ball.
            Obj.transform.position = animationObj.transform.position;

            GameObject robot = LPlayerStatus.GetCurrentPlayer().GetComponent<PlayerController>().GetRobotBall();

            if (robot != null)
            {
                robot.SetActive(false);
                Obj.transform.position = robot.transform.position;
            }

            AutoAnimatorCtr ctr = Obj.GetComponent<AutoAnimatorCtr>();
            // OnCompleated is assigned, not added to, so it replaces any handler the prefab
            // already had.
            ctr.OnCompleated = () =>
            {
                GameObject player = LPlayerStatus.GetCurrentPlayer();
                player.GetComponent<PlayerController>().ActiveRobotBall(true,Obj);
            };
        }

        /// <summary>
        /// Opens the save-game screen through TaskCtr.
        /// </summary>
        public static void OpenSaveGame(OneEvent oneEvent)
        {
            TaskCtr.OpenSaveGame();
        }

        /// <summary>
        /// Params: 0 gate id, 1 vector3 position string, 2 whether to show save, 3 optional reverb
        /// zone flag, default false. Cooldowns, statuses and skill info of the current player are
        /// copied to UIGlobCtr.roleGameData before the warp starts, so they can be read after the
        /// gate changes.
        /// </summary>
        public static void WarpGate(OneEvent oneEvent)
        {
            int GateID = oneEvent.GetParamsValue<int>(0);
            string positionInfo = oneEvent.GetParamsValue<string>(1);
            Vector3 pos = (Vector3)OneParamet.GetParametValue(positionInfo, "vector3", Vector3.zero);
            bool isShowSaveGame = oneEvent.GetParamsValue<bool>(2);

            bool isSetAudioReverbZone = false;
            if (oneEvent.Params.Count > 3)
            {
                isSetAudioReverbZone = oneEvent.GetParamsValue<bool>(3);
            }

            // roleGameData is created on first use and reused after that.
            if (UIGlobCtr.Instance.roleGameData == null)
            {
                UIGlobCtr.Instance.roleGameData = new RoleGameData();
            }

            GameObject currentPlayer = LPlayerStatus.GetCurrentPlayer();
            CharInstanceModel cim = currentPlayer != null ? currentPlayer.GetComponent<CharInstanceModel>() : null;


            // Without a current player, the previous snapshot is kept as is.
            if (cim != null)
            {
                UIGlobCtr.Instance.roleGameData.allNoMotionSkillCoolingTimeList = cim.GetNoMotionSkillCoolingTimeInfoList();
                UIGlobCtr.Instance.roleGameData.m_CharStatusResList = cim.m_CharStatusResList;
                UIGlobCtr.Instance.roleGameData.skillInfoList = cim.skillInfoList;
            }

            LMapStatus.WarpGateStart(GateID, pos, isShowSaveGame, isSetAudioReverbZone, null);
            MiniMapCtr.Close();
        }

        /// <summary>
        /// Param 0 is the music name and param 1 the crossfade time.
        /// </summary>
        public static void PlayBackGroundMusic(OneEvent oneEvent)
        {
            string musicName = oneEvent.GetParamsValue<string>(0);
            float transitionTime = oneEvent.GetParamsValue<float>(1);
            Sound.PlayBackGroundMusic(musicName, transitionTime);
        }

        /// <summary>
        /// Param 0 is a vector3 string, zero if it can't be parsed, used as the camera's middle
        /// offset.
        /// </summary>
        public static void CameraMiddleOffset(OneEvent oneEvent)
        {
            Vector3 pos = (Vector3)OneParamet.GetParametValue(oneEvent.GetParamsValue<string>(0), "vector3", Vector3.zero);
            LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>().SetMiddleOffset(pos);
        }

        /// <summary>
        /// Param 0 is the gold change. The label is chosen by CurrentLanguage. A "+" is added for
        /// gains only, since a negative number already prints its own minus sign. For example, 50
        /// gives "&lt;label&gt; +50##", queued through ShowPickPropTag without a prop.
        /// </summary>
        public static void GetGold(OneEvent oneEvent)
        {
            int gold = oneEvent.GetParamsValue<int>(0);
            LPlayerStatus.ChangeGold(gold);
            string desc = "Moedas ";
            if(LGame.CurrentLanguage=="CH")
            {
                desc = "晶石币 ";
            }
            if (gold > 0)
            {
                desc += "+";
            }
            ShowPickPropTag(desc + gold + "##", null);

        }
        
        /// <summary>
        /// Param 0 is the role destroy time, param 1 an optional flag for a timeout tip, param 2
        /// the tip text, read only when that flag is true, and param 3 an optional flag, default
        /// true, for renewing the role from basic data.
        /// </summary>
        public static void BlackScreen(OneEvent oneEvent)
        {
            float roleOnlyDestoryTime = oneEvent.GetParamsValue<float>(0);

            bool isDisplayTimerOutTips = false;
            string tipsDesc = null;

            if (oneEvent.Params.Count > 1)
            {
                isDisplayTimerOutTips = oneEvent.GetParamsValue<bool>(1);
                if (isDisplayTimerOutTips)
                {
                    tipsDesc = oneEvent.GetParamsValue<string>(2);
                }
            }

            bool isRenewalRoleFromBasicData = true;
            if (oneEvent.Params.Count > 3)
            {
                isRenewalRoleFromBasicData = oneEvent.GetParamsValue<bool>(3);
            }

            SkillEventsAct.BlackScreen(roleOnlyDestoryTime, tipsDesc, true, true, false, null, isRenewalRoleFromBasicData, string.Empty,false);

        }

        /// <summary>
        /// Params 0 to 2 are the mastery number, a skill id string and a task id, passed to
        /// LTeachGate to start teaching.
        /// </summary>
        public static void PlayerTeachData(OneEvent oneEvent)
        {
            int masteryNum = oneEvent.GetParamsValue<int>(0);
            string skillIds = oneEvent.GetParamsValue<string>(1);
            int taskId = oneEvent.GetParamsValue<int>(2);
            LTeachGate.Instance.TeachBegin(masteryNum, skillIds, taskId);
        }

        /// <summary>
        /// Ends teaching on LTeachGate; takes no params.
        /// </summary>
        public static void PlayerBeforeTeachData(OneEvent oneEvent)
        {
            LTeachGate.Instance.TeachEnd();
        }

        /// <summary>
        /// The sound plays only if passive skill 30 is not already present, so repeated calls stay
        /// silent. Removing it before adding means the add always starts with the skill absent.
        /// </summary>
        public static void TurnOnLight(OneEvent oneEvent)
        {
            if (!LPlayerStatus.GetCurrentPlayerStatus().PassiveSkillsList.Contains(30))
            {
                Sound.PlayUISoundClip("AlphaOpenLight");
            }
            LPlayerStatus.RemovePassiveSkills(30, false);
            LPlayerStatus.AddPassiveSkills(30, false);
        }

        /// <summary>
        /// The sound plays only if passive skill 30 is present before removal.
        /// </summary>
        public static void TurnOffLight(OneEvent oneEvent)
        {
            if (LPlayerStatus.GetCurrentPlayerStatus().PassiveSkillsList.Contains(30))
            {
                Sound.PlayUISoundClip("AlphaCloseLight");
            }
            LPlayerStatus.RemovePassiveSkills(30, false);
        }

        /// <summary>
        /// Shows the current player's robot ball without a replacement object.
        /// </summary>
        public static void ShowRobot(OneEvent oneEvent)
        {
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            player.GetComponent<PlayerController>().ActiveRobotBall(true);
        }

        public static void CloseRobot(OneEvent oneEvent)
        {
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            player.GetComponent<PlayerController>().ActiveRobotBall(false);
        }

        /// <summary>
        /// Ends every non-buff status on the current player by setting its remaining time to 0.
        /// Param 0 is read but not used to choose a target.
        /// </summary>
        public static void ClearStatus(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            GameObject obj = LPlayerStatus.GetCurrentPlayer();
            if (obj == null)
            {
                return;
            }

            CharInstanceModel cim = obj.GetComponent<CharInstanceModel>();
            if (cim != null)
            {
                for (int i = 0; i < cim.m_CharStatusResList.Count; i++)
                {
                    CharStatusRes cs = cim.m_CharStatusResList[i];
                    if (!cs.GetModel().isBuff)
                    {
                        cs.m_CurLastTime = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Param 0 is the mastery change, applied first. Then a gain or a loss tip is queued; a
        /// change of 0 shows nothing. A negative delta keeps its own minus sign in the text.
        /// </summary>
        public static void ChangeMastery(OneEvent oneEvent)
        {
            int delta = oneEvent.GetParamsValue<int>(0);
            LPlayerStatus.ChangeMastery(delta);

            if (delta > 0)
            {
                ShowPickPropTag("得到专精点" + delta + "##", null);
            }
            else if (delta < 0)
            {
                ShowPickPropTag("失去专精点 " + delta + "##", null);
            }
        }

        /// <summary>
        /// Params: 0 object name, 1 CharInteractionType name, 2 cooldown time, passed to
        /// LPlayerStatus.SetInteractionCooling.
        /// </summary>
        public static void SetInteractionCooling(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            CharInteractionType interactionType = (CharInteractionType)Enum.Parse(typeof(CharInteractionType), oneEvent.GetParamsValue<string>(1));
            float coolingTime = oneEvent.GetParamsValue<float>(2);
            LPlayerStatus.SetInteractionCooling(objName, interactionType, coolingTime);
        }

        /// <summary>
        /// Params: 0 cost, 1 success owner id, 2 fail owner id. If the player's gold is at least
        /// the cost, every EOtherGameEvent owned by the success id runs, otherwise those owned by
        /// the fail id run. Gold is compared but not deducted here.
        /// </summary>
        public static void BuyItem(OneEvent oneEvent)
        {
            int cost = oneEvent.GetParamsValue<int>(0);
            int successID = oneEvent.GetParamsValue<int>(1);
            int failID = oneEvent.GetParamsValue<int>(2);
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            if (player == null)
            {
                return;
            }
            CharInstanceModel cim = player.GetComponent<CharInstanceModel>();
            if (cim.RoleStatus.Gold >= cost)
            {
                // Events are gathered by OwnerID from the full table, and all of them run in one
                // call with this event's sender.
                List<EOtherGameEvent> events = LBase.ListAllObject<EOtherGameEvent>().Where(e => e.OwnerID == successID).ToList();
                EventManager.ExcuteAllEvent<EOtherGameEvent>(events, oneEvent.Sender);
            }
            else
            {
                List<EOtherGameEvent> events = LBase.ListAllObject<EOtherGameEvent>().Where(e => e.OwnerID == failID).ToList();
                EventManager.ExcuteAllEvent<EOtherGameEvent>(events, oneEvent.Sender);
            }
        }

        /// <summary>
        /// Param 0 is shown as an error tip as given.
        /// </summary>
        public static void ErrorTips(OneEvent oneEvent)
        {
            string tips = oneEvent.GetParamsValue<string>(0);
            LPlayerStatus.ShowErrorTip(tips);
        }

        /// <summary>
        /// Param 0 is a skill id. The first matching cast entry of the current player has its
        /// cooldown set to 0, and the break leaves any duplicates as they are.
        /// </summary>
        public static void ClearSkillCoolingTime(OneEvent oneEvent)
        {
            int skillID = oneEvent.GetParamsValue<int>(0);
            GameObject player = LPlayerStatus.GetCurrentPlayer();
            if (player == null)
            {
                return;
            }
            var skillInfo = player.GetComponent<CharInstanceModel>().RoleStatus.SkillCastList;
            foreach (var s in skillInfo)
            {
                if (s.SkillID == skillID)
                {
                    s.CurrentCoolingTime = 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Param 0 is the challenge gate id and param 1 a '|' task list. The current gate, player
        /// position and tasks are stored in LGame first, while the player is still in the old gate,
        /// so ExitChallengeGate can return there. The method then warps to the origin, saves, and
        /// gives the tasks.
        /// </summary>
        public static void EnterChallengeGate(OneEvent oneEvent)
        {
            int gateID = oneEvent.GetParamsValue<int>(0);
            string tasks = oneEvent.GetParamsValue<string>(1);
            LGame.InChallengeGate = true;
            LGame.EnterChallengeGateBeforeGateID = LMapStatus.GetCurrentGate().ID;
            LGame.EnterChallengeGateBeforePlayerPosition = LPlayerStatus.GetCurrentPlayer().transform.position;
            LGame.EnterChallengeGateTasks = tasks;
            // The warp event is built with three params, so the reverb flag in WarpGate keeps its
            // default false.
            OneEvent warpGate = new OneEvent();
            warpGate.Params.Add(gateID.ToString());
            warpGate.Params.Add("0*0*0");
            warpGate.Params.Add("True");
            WarpGate(warpGate);
            // The save runs after WarpGate is called, under the "ChallengeGateID" key.
            LMapStatus.SaveGame("ChallengeGateID");
            OneEvent receieTask = new OneEvent();
            receieTask.Params.Add(tasks);
            ReceiveTasks(receieTask);
        }

        /// <summary>
        /// Warps back to the gate and position stored by EnterChallengeGate, removes the challenge
        /// tasks from the player, and clears the stored state.
        /// </summary>
        public static void ExitChallengeGate(OneEvent oneEvent)
        {
            // The position is written with the invariant culture and '*' separators so that
            // WarpGate's vector3 parsing can read it back.
            string positionInfo = LGame.EnterChallengeGateBeforePlayerPosition.x.ToString(CultureInfo.InvariantCulture) + "*" + LGame.EnterChallengeGateBeforePlayerPosition.y.ToString(CultureInfo.InvariantCulture) + "*" + LGame.EnterChallengeGateBeforePlayerPosition.z.ToString(CultureInfo.InvariantCulture);
            OneEvent warpGate = new OneEvent();
            warpGate.Params.Add(LGame.EnterChallengeGateBeforeGateID.ToString());
            warpGate.Params.Add(positionInfo);
            // Showing save is requested only when a current player exists.
            if (LPlayerStatus.GetCurrentPlayer() == null)
            {
                warpGate.Params.Add("False");
            }
            else
            {
                warpGate.Params.Add("True");
            }

            WarpGate(warpGate);
            IMRole currentPlayer = LPlayerStatus.GetCurrentPlayerStatus();
            // Each stored task id must be numeric for int.Parse; tasks the player no longer holds
            // are skipped.
            foreach (string taskID in LGame.EnterChallengeGateTasks.Split('|'))
            {
                IMRoleTask instask = currentPlayer.TaskList.FirstOrDefault(c => c.TaskTemplateID == int.Parse(taskID));
                if (instask == null)
                {
                    continue;
                }
                currentPlayer.TaskList.Remove(instask);
            }

            // The state is reset only after the warp and task removal, because both read it.
            LGame.InChallengeGate = false;
            LGame.EnterChallengeGateBeforeGateID = 0;
            LGame.EnterChallengeGateBeforePlayerPosition = Vector3.zero;
            LGame.EnterChallengeGateTasks = string.Empty;
        }

        /// <summary>
        /// Param 0 is passed to the challenge result UI as the success flag.
        /// </summary>
        public static void ShowChallengeGateResult(OneEvent oneEvent)
        {
            bool isSucess = oneEvent.GetParamsValue<bool>(0);
            ChallengeGateResultCtr.Instance.Show(isSucess);
        }

        /// <summary>
        /// Params: 0 the character who turns, 1 the character to face, 2 whether to turn by at most
        /// 180 degrees. The first must have a CharCtr.
        /// </summary>
        public static void LookAtSomeOneTalk(OneEvent oneEvent)
        {
            string onePersonName = oneEvent.GetParamsValue<string>(0);
            string targetPersonName = oneEvent.GetParamsValue<string>(1);
            bool isOnly180 = oneEvent.GetParamsValue<bool>(2);

            GameObject onePerson = GameObject.Find(onePersonName);
            if (onePerson == null)
            {
                Debug.Log("LookAtSomeOneTalk事件，没找到onePerson:" + onePersonName);
                return;
            }

            GameObject targetPerson = GameObject.Find(targetPersonName);
            if (targetPerson == null)
            {
                Debug.Log("LookAtSomeOneTalk事件，没找到targetPerson:" + targetPersonName);
                return;
            }

            CharCtr ctr = onePerson.GetComponent<CharCtr>();
            if (ctr == null)
            {
                Debug.Log("LookAtSomeOneTalk事件，onePerson不是角色:" + onePersonName);
                return;
            }
            
            ctr.LookAtSomeOneTalk(targetPerson,isOnly180);
        }

        /// <summary>
        /// Opens the thanks screen; takes no params.
        /// </summary>
        public static void ThanksTrial(OneEvent oneEvent)
        {
            ThanksPlayCtr.OpenThanksPlay();
        }

        /// <summary>
        /// Param 0 is a mastery number and param 1 a '|' list of "skillId*InputCodeName" pairs.
        /// Every mastery of the player's role with that number is opened in Location order, and
        /// each listed skill is bound to its command. The player's MasteryNum is set to 38 and QE
        /// skills are enabled.
        /// </summary>
        public static void OpenSkill(OneEvent oneEvent)
        {
            int masterynum = oneEvent.GetParamsValue<int>(0);
            string skills = oneEvent.GetParamsValue<string>(1);

            IMRole currentPlayer = LPlayerStatus.GetCurrentPlayerStatus();
            currentPlayer.MasteryNum = 38;
            currentPlayer.CanExcutorQE = true;

            ERole roleEntity = LBase.Get<ERole>(currentPlayer.RoleID);

            var masteryList = LBase.Query<ESkillMastery>(c => c.RoleName == roleEntity.RoleName && c.MasteryNum == masterynum).OrderBy(c => c.Location).ToList();
            foreach (ESkillMastery m in masteryList)
            {
                int childSkillID = 0;

                if (!string.IsNullOrEmpty(m.ChoosablePassivity))
                {
                    // The last id in ChoosablePassivity is chosen as the child skill, for example
                    // 12 from "10|11|12". An empty value gives 0.
                    childSkillID = int.Parse(m.ChoosablePassivity.Split('|').LastOrDefault());
                }
                LSkillMastery.OpenMastery(currentPlayer, m.ID, childSkillID);

            }


            Dictionary<int, InputCode> ChangeKeys = new Dictionary<int, InputCode>();

            if (!string.IsNullOrEmpty(skills))
            {
                foreach (string s in skills.Split('|'))
                {
                    string[] key = s.Split('*');
                    // Each skill id may appear once: a repeat makes Dictionary.Add throw, and the
                    // InputCode name must match a member exactly.
                    ChangeKeys.Add(int.Parse(key[0]), (InputCode)Enum.Parse(typeof(InputCode), key[1]));
                }
            }
            foreach (KeyValuePair<int, InputCode> command in ChangeKeys)
            {
                ESkills skill = LBase.Get<ESkills>(command.Key);
                if (skill != null)
                {

                    // An existing cast entry for the skill is removed before the new one is added,
                    // so each skill keeps one entry with its new command.
                    var skillCast = currentPlayer.SkillCastList.FirstOrDefault(c => c.SkillID == skill.ID);
                    if (skillCast != null)
                    {
                        currentPlayer.SkillCastList.Remove(skillCast);
                    }

                    currentPlayer.SkillCastList.Add(new IMRoleSkillCast()
                    {
                        EmphasisID = 0,//强调技Id ，0不是强调技
                        Index = 0,//顺序 
                        ComboType = skill.CastingRange + ":" + skill.ID,//连击类型 ，决定是是否 范围技 连击 单次技   格式 0：0  连击类型：连击技能ID（如果是范围技 写 0）
                        CommandID = (int)command.Value,//指令ID
                        SkillID = skill.ID,//技能ID
                        SkillCode = skill.GetSkillCode(),//技能码
                        CastRange = skill.CastingRange,//释放范围 得出 范围技 单次技 连击 ，放在B里 C#不用
                        CurrentCoolingTime = 0,
                        DisplayGroup = skill.ID,//显示组，决定是否探出冷却（是否显示技能图标）
                        IsEnable = true//是否使用 
                    });

                }
            }
        }

        /// <summary>
        /// Params: 0 flat amount, 1 fraction of the status's InitDamage, 2 heal flag, 3 optional
        /// floor-only flag, 4 optional floor fraction of LifeLimit, default 0.01. Applies status
        /// damage or healing to the sender, with death protections, HP text and death handling.
        /// </summary>
        public static void StatusHpChange(OneEvent oneEvent)
        {
            int endamageValue = oneEvent.GetParamsValue<int>(0);
            float endamageMaxHpPercent = oneEvent.GetParamsValue<float>(1);
            bool isHeal = oneEvent.GetParamsValue<bool>(2);


            bool isOnlyEffectLimit = false;
            if (oneEvent.Params.Count > 3 && !string.IsNullOrEmpty(oneEvent.GetParamsValue<string>(3)))
            {
                isOnlyEffectLimit = oneEvent.GetParamsValue<bool>(3);
            }


            // 最小上限损伤
            float minToOriginalHP = 0.01f;
            if (oneEvent.Params.Count > 4 && !string.IsNullOrEmpty(oneEvent.GetParamsValue<string>(4)))
            {
                minToOriginalHP = oneEvent.GetParamsValue<float>(4);
            }

            // 死亡buff不会加血加蓝
            CharInstanceModel cim = oneEvent.Sender.GetComponent<CharInstanceModel>();
            if (cim.IsHaveCurrentStatus(StatusFuncType.InvalidHpChange) || cim.RoleStatus.SideNum == CampType.NonStandPoint)
            {
                return;
            }

            // 获取施法者是否有比例损伤加强
            CharStatusRes state = Status.GetStatus(oneEvent.Sender, oneEvent.MasterID);
            // The status is looked up by the event's MasterID on the sender; there must be one, as
            // its InitDamage and stack count drive the amount.
            float attackPowerStatusPresent = state.InitDamage;

            // 加倍损伤值
            int damageOrCureHP = (int)((attackPowerStatusPresent * endamageMaxHpPercent) + endamageValue) * state.m_AddBufferCount;
            int reDamageOrCureHP = damageOrCureHP;

            if (!isHeal)
            {
                // Damage is made negative here, so -50 in the example, and a later zero or
                // positive value means no damage is left.
                damageOrCureHP = -damageOrCureHP;
                // 死亡标记触发
                if (cim.RoleStatus.GetWillHP(damageOrCureHP) <= 0 && !isOnlyEffectLimit)
                {
                    // With DeadOffset, lethal damage becomes 0 and the check below returns early.
                    // With DeadTagger, the damage still applies, after the trigger has been given
                    // the amount.
                    if (cim.IsHaveCurrentStatus(StatusFuncType.DeadOffset))
                    {
                        damageOrCureHP = 0;
                    }
                    else if (cim.IsHaveCurrentStatus(StatusFuncType.DeadTagger))
                    {
                        List<object> parma = new List<object>();
                        parma.Add(damageOrCureHP);
                        Status.TriggerStatus(StatusFuncType.DeadTagger, oneEvent.Sender, null, parma);
                    }
                }

                // 死亡技能免伤
                if (oneEvent.Sender.GetComponent<CharCtr>().GetCharStateParams().m_IsInDeadSkill)
                {
                    // During a death skill, damage is forced to exactly -1.
                    damageOrCureHP = -1;
                }

                if (damageOrCureHP >= 0)
                {
                    return;
                }
                reDamageOrCureHP = damageOrCureHP;
            }

            if (isHeal)
            {
                // Heals are scaled by the caster's ReplyPropAddPercent, not the target's: 50 with
                // 0.2 gives 60.
                float replyAddPercent = (float)Status.TriggerStatusByReturnValue(StatusFuncType.ReplyPropAddPercent, state.StatusCaster, null, null);
                damageOrCureHP += (int)(damageOrCureHP * replyAddPercent);
                reDamageOrCureHP = damageOrCureHP;
            }

            if (isOnlyEffectLimit)
            {
                // In floor-only mode, HP can't go below LifeLimit × floor fraction: with 1000 and
                // 0.01, anything at or below 10 is set to 10.
                cim.RoleStatus.AddCurHP(damageOrCureHP);

                // 如果血量低于最小损失缩减
                if (cim.RoleStatus.CurHP <= cim.RoleStatus.FightAttribute.LifeLimit * minToOriginalHP)
                {
                    cim.RoleStatus.CurHP = (int)(cim.RoleStatus.FightAttribute.LifeLimit * minToOriginalHP);
                }

            }
            else
            {
                cim.RoleStatus.AddCurHP(damageOrCureHP);
            }

            // reDamageOrCureHP holds the final amount, so the number shown matches what was
            // applied, before any floor clamp.
            if (isHeal)
            {
                SkillEventsAct.HpFace(3, oneEvent.Sender.transform.position, reDamageOrCureHP, false);
            }
            else
            {
                SkillEventsAct.HpFace(1, oneEvent.Sender.transform.position, reDamageOrCureHP, oneEvent.Sender.tag == "Player" ? true : false);
            }

            // At 0 HP or below, a character with HP step events has its HP lowered by a further
            // LifeLimit through ChangeCurHP instead of dying, so the step events decide what
            // happens. Others die, with the status caster as the killer.
            if (cim.RoleStatus.CurHP <= 0)
            {
                AIContorller aic = oneEvent.Sender.GetComponent<AIContorller>();
                if (aic != null && aic.HPStepEvents != null && aic.HPStepEvents.Count > 0)
                {
                    cim.RoleStatus.ChangeCurHP(-cim.RoleStatus.FightAttribute.LifeLimit);
                }
                else
                {
                    oneEvent.Sender.GetComponent<CharCtr>().CharDead(state.StatusCaster);
                }
            }
        }

        /// <summary>
        /// Param 0 names a character; a CharHPLock is added once, and repeat calls leave it as is.
        /// </summary>
        public static void LockCharHP(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            GameObject obj = GameObject.Find(objName);

            if (obj == null)
            {
                Debug.Log("没找到角色对象" + objName);
                return;
            }
            if (obj.GetComponent<CharHPLock>() == null)
            {
                obj.AddComponent<CharHPLock>();
            }
        }

        /// <summary>
        /// Saves under the "AutoSaveGameStatus" key.
        /// </summary>
        public static void AutoSaveGame(OneEvent oneEvent)
        {
            LMapStatus.SaveGame("AutoSaveGameStatus");
        }

        /// <summary>
        /// OtherPars[0] must be a CharCtr. Its HP goes through ChangeCurHP(0) and then CharDead
        /// runs with no killer.
        /// </summary>
        public static void TriggerCharDead(OneEvent oneEvent)
        {
            CharCtr cc = oneEvent.GetOtherParamsValue<CharCtr>(0);
            cc.GetComponent<CharInstanceModel>().RoleStatus.ChangeCurHP(0);
            cc.CharDead(null);
        }

        /// <summary>
        /// Same as TriggerCharDead, but the character is found by the name in param 0 and needs a
        /// CharInstanceModel.
        /// </summary>
        public static void CharDead(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            GameObject obj = GameObject.Find(objName);

            if (obj == null)
            {
                Debug.Log("没找到角色对象" + objName);
                return;
            }
            CharCtr cc = obj.GetComponent<CharCtr>();

            obj.GetComponent<CharInstanceModel>().RoleStatus.ChangeCurHP(0);
            cc.CharDead(null);
        }

        /// <summary>
        /// Param 0 true clears every debuff on the sender. Otherwise param 1 is a '|' list of
        /// StatusFuncType names, and each status found for each type is cleared by its model id.
        /// </summary>
        public static void ClearDebufferStatus(OneEvent oneEvent)
        {
            bool clearAll = oneEvent.GetParamsValue<bool>(0);

            // 清掉所有负面状态
            if (clearAll)
            {
                Status.ClearAllDebuffer(oneEvent.Sender);
            }
            else
            {
                // An empty list does nothing; each name must be a StatusFuncType member or
                // Enum.Parse throws.
                string functionTypes = oneEvent.GetParamsValue<string>(1);
                if (!string.IsNullOrEmpty(functionTypes))
                {
                    string[] param = functionTypes.Split('|');
                    for (int i = 0; i < param.Length; i++)
                    {
                        StatusFuncType sft = (StatusFuncType)Enum.Parse(typeof(StatusFuncType), param[i]);
                        List<CharStatusRes> states = Status.GetCharStatusInfo(sft, oneEvent.Sender);

                        foreach (CharStatusRes state in states)
                        {
                            Status.ClearCurrentStatus(state.MoldeID, oneEvent.Sender);
                        }
                    }
                }
            }
        }

        #endregion

        #region 新增事件
        /// <summary>
        /// 通关最终关卡
        /// </summary>
        public static void GamePassAllGate(OneEvent oneEvent)
        {
            // Records the pass achievement at the current difficulty, then stores the current
            // player status as the passing role and saves.
            LAchievement.DoAchievement(AchievementType.PassGateLevel, StatusManager.Instance.GStatus.DifficultyLevel);
            OtherStatusManager.Instance.OtherStatus.PassGateIMRole = LPlayerStatus.GetCurrentPlayerStatus();
            OtherStatusManager.Instance.Save();
        }

        /// <summary>
        /// Params: 0 object name, 1 model name, 2 AI model name, 3 CampType name, 4 and 5 position
        /// and euler angles as vector3 strings, 6 optional, default false. Creates a character in
        /// the current gate at the current difficulty, registers it under its name, tags it "NPC"
        /// and sets up its AI.
        /// </summary>
        public static void CreateChar(OneEvent oneEvent)
        {
            string charName = oneEvent.GetParamsValue<string>(0);
            string modelName = oneEvent.GetParamsValue<string>(1);
            string AIModeName = oneEvent.GetParamsValue<string>(2);
            CampType camp = (CampType)Enum.Parse(typeof(CampType), oneEvent.GetParamsValue<string>(3));
            Vector3 position = (Vector3)OneParamet.GetParametValue(oneEvent.GetParamsValue<string>(4), "vector3", Vector3.zero);
            Vector3 eulerAngles = (Vector3)OneParamet.GetParametValue(oneEvent.GetParamsValue<string>(5), "vector3", Vector3.zero);
            bool isAllCanHit = false;
            if (oneEvent.Params.Count > 6)
            {
                isAllCanHit = oneEvent.GetParamsValue<bool>(6);
            }
            
            GateController m_Gate = LMapStatus.GetCurrentGateController();
            GameObject m_RoleInternal = LMapStatus.CreateChar(m_Gate, modelName, charName, StatusManager.Instance.GStatus.DifficultyLevel);
            if (m_RoleInternal == null)
            {
                Debug.Log("创建角色失败！角色名：" + modelName);
                return;
            }
            m_RoleInternal.name = charName;
            // Remove before Add replaces an earlier object with the same name, so Add doesn't
            // throw on a duplicate key.
            m_Gate.allObjList.Remove(charName);
            m_Gate.allObjList.Add(charName, m_RoleInternal);
            m_RoleInternal.transform.position = position;
            m_RoleInternal.transform.eulerAngles = eulerAngles;

            m_RoleInternal.transform.localScale = new Vector3(1f, 1f, 1f);
            m_RoleInternal.tag = "NPC";

            // The character is parented to the root of the gate's hierarchy, not to the gate
            // object itself.
            m_RoleInternal.transform.parent = m_Gate.gameObject.transform.root;

            AIContorller ai = m_RoleInternal.GetComponent<AIContorller>();
            if (ai == null)
            {
                ai = m_RoleInternal.AddComponent<AIContorller>();
                ai.enabled = true;
            }

            // SaveStatus is false, so the AI is marked as not saving status; the side and AI model
            // are set on the AIContorller.
            ai.SaveStatus = false;
            ai.AppointModel = AIModeName;
            ai.InitSideNum = camp;
            // The boss HP bar is shown only when param 6 is false.
            ai.ShowBossBloodVolume = !isAllCanHit;
        }

        /// <summary>
        /// Param 0 names an object. DestroyImmediate removes it at once, so a Find later in the
        /// same frame no longer sees it.
        /// </summary>
        public static void DestroyObject(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            var obj = GameObject.Find(objName);
            if (obj == null)
            {
                Debug.Log("DestroyObject没找到对象" + objName);
                return;
            }
            GameObject.DestroyImmediate(obj);
        }

        /// <summary>
        /// Param 0 is a say group id, param 1 the speaker name, param 2 whether to show it as
        /// normal drama. One line of the group is chosen at random, weighted by Weight, then either
        /// shown through NpcSayCtr or only voiced through Sound.NpcSay.
        /// </summary>
        public static void NpcSay(OneEvent oneEvent)
        {
            int npcSayGroupID = oneEvent.GetParamsValue<int>(0);
            string objName = oneEvent.GetParamsValue<string>(1);
            bool isNormalDrama = oneEvent.GetParamsValue<bool>(2);

            List<ENPCSayContent> enScRawList = LBase.ListAllObject<ENPCSayContent>().Where(c => c.GroupID == npcSayGroupID).ToList();

            if (enScRawList.Count == 0)
            {
                return;
            }

            List<ENPCSayContent> listBySayContents = new List<ENPCSayContent>();
            foreach (ENPCSayContent en in enScRawList)
            {
                // Each line is added Weight times. Weights 2 and 1 give a list of 3, so the first
                // line is chosen 2 times in 3; a weight of 0 or less is never chosen.
                for (int i = 0; i < en.Weight; i++)
                {
                    listBySayContents.Add(en);
                }
            }

            // The integer Random.Range excludes its max, so the index is always within the list.
            int index = UnityEngine.Random.Range(0, listBySayContents.Count);
            ENPCSayContent personalEntity = listBySayContents[index];

            if (isNormalDrama)
            {
                // As in StorySay, a new holder object carries the controller, and UIGlobCtr.ssu
                // points to it.
                GameObject sayObj = new GameObject();
                NpcSayCtr sayCtr = sayObj.AddComponent<NpcSayCtr>();
                sayCtr.SayObj = sayObj;
                sayCtr.SayContent = personalEntity.Context;
                sayCtr.SaySound = personalEntity.Sound;
                sayCtr.SayObjName = objName;
                sayCtr.OneEventID = oneEvent.ID;

                GameObject ui = GameObject.Find("UI Root");
                UIGlobCtr globCtr = ui.GetComponent<UIGlobCtr>();
                globCtr.ssu = sayObj;
            }
            else
            {
                GameObject caster = GameObject.Find(objName);
                Sound.NpcSay(personalEntity.Sound, caster);
            }
        }

        /// <summary>
        /// Param 0 is a book prop id. Plays the open sound, builds the book UI named
        /// "BookByEventOpen", fills the name and the text with number placeholders filled in, picks
        /// a random picture and stops the game; CloseBook undoes it.
        /// </summary>
        public static void OpenBook(OneEvent oneEvent)
        {
            Sound.PlaySoundEffect("OpenCloseBook", LWeather.GetGateCamera().transform.position + new Vector3(0, 0, 9), true, "SoundClips/UISoundClips/");
            EProps onebook = LBase.Get<EProps>(oneEvent.GetParamsValue<int>(0));
            
            GameObject ObjBook = UnityEngine.Object.Instantiate(GameResource.Load("Prefabs/UI/BookUI")) as GameObject;
            ObjBook.transform.localPosition = new Vector3(500000, 0, 0);
            ObjBook.name = "BookByEventOpen";
            GameObject bookname = ObjBook.transform.GetChild(1).GetChild(0).GetChild(0).gameObject;
            GameObject bookdetail = ObjBook.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(0).gameObject;

            string detail = onebook.Description;

            // Placeholders look like "{id;n}". keyRegex finds each one's inner text in order, and
            // braceRegex replaces the first brace token still in the text. This keeps the two in
            // step. For example, "Code {7;2}" becomes "Code [ffae00]<Num2 of entry 7>[-]".
            Regex keyRegex = new Regex(@"(?i)(?<={)[^{]*(?=})");
            Regex braceRegex = new Regex(@"\{[^{]+\}");
            MatchCollection mcs = keyRegex.Matches(detail);

            string content = detail;
            foreach (Match m in mcs)
            {
                // Each placeholder must have a numeric id and numeric index split by ';', or
                // int.Parse throws.
                int id = int.Parse(m.Value.Split(new string[] { ";" }, StringSplitOptions.None)[0]);
                int numIndex = int.Parse(m.Value.Split(new string[] { ";" }, StringSplitOptions.None)[1]);

                IMRandomLock randomLock = StatusManager.Instance.GStatus.RandomLockList.FirstOrDefault(c => c.EntityID == id);
                string rand = string.Empty;

                if(randomLock!=null)
                {
                    // Only indexes 1 to 4 map to a number; any other index, or an id with no lock
                    // entry, inserts an empty coloured span.
                    switch(numIndex)
                    {
                        case 1:
                            rand = randomLock.Num1.ToString();
                            break;
                        case 2:
                            rand = randomLock.Num2.ToString();
                            break;
                        case 3:
                            rand = randomLock.Num3.ToString();
                            break;
                        case 4:
                            rand = randomLock.Num4.ToString();
                            break;
                    }
                }

                content = braceRegex.Replace(content, m.Result("[ffae00]" + rand + "[-]"), 1);
            }

            bookdetail.GetComponent<UILabel>().fontSize = 20;
            // '@' in the text marks a line break.
            bookdetail.GetComponent<UILabel>().text = content.Replace('@', '\n');
            bookname.GetComponent<UILabel>().fontSize = 20;
            bookname.GetComponent<UILabel>().text = onebook.Name;
            // The integer Random.Range excludes 17, so the sprite name is 1 to 16.
            int imgId = UnityEngine.Random.Range(1, 17);
            ObjBook.transform.GetChild(1).GetChild(0).GetChild(3).gameObject.GetComponent<UISprite>().spriteName = imgId.ToString();
            // The typewriter effect is turned off so the whole text shows at once.
            bookdetail.GetComponent<TypewriterEffect>().enabled = false;
            LGame.Stop();
        }

        /// <summary>
        /// Closes the book made by OpenBook, resumes the game and plays the same sound. Nothing
        /// happens when no book is open, so the resume is not repeated.
        /// </summary>
        public static void CloseBook(OneEvent oneEvent)
        {
            GameObject target = GameObject.Find("BookByEventOpen");

            if (target == null)
            {
                return;
            }

            UnityEngine.Object.DestroyObject(target);
            LGame.Run();
            Sound.PlaySoundEffect("OpenCloseBook", LWeather.GetGateCamera().transform.position + new Vector3(0, 0, 9), true, "SoundClips/UISoundClips/");
        }

        /// <summary>
        /// Param 0 names a move box and param 1 the new parent name, passed to
        /// MoveBoxObj.SetParent.
        /// </summary>
        public static void ChangeMoveBoxParent(OneEvent oneEvent)
        {
            string soureName = oneEvent.GetParamsValue<string>(0);
            string parentName = oneEvent.GetParamsValue<string>(1);

            GameObject targetObj = GameObject.Find(soureName);
            if (targetObj == null)
            {
                Debug.Log("ChangeMoveBoxParent没找到对象" + soureName);
                return;
            }

            MoveBoxObj mb = targetObj.GetComponent<MoveBoxObj>();
            if (mb == null)
            {
                Debug.Log("ChangeMoveBoxParent没找到对象控制器" + soureName);
                return;
            }

            mb.SetParent(parentName);
        }

        /// <summary>
        /// Param 0 is a prompt id shown through the global prompt controller.
        /// </summary>
        public static void ShowPrompt(OneEvent oneEvent)
        {
            int promtID = oneEvent.GetParamsValue<int>(0);
            UIGlobCtr.Instance.PromptObjCtr.Show(promtID);
        }

        /// <summary>
        /// Param 0 names an NPC and param 1 the AI model. The model is set before ChangeActionModel
        /// so the change uses the new name.
        /// </summary>
        public static void ChangeNPCActionModel(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            string aiModelName = oneEvent.GetParamsValue<string>(1);
            GameObject obj = GameObject.Find(objName);

            if (obj == null)
            {
                Debug.Log("没找到对象" + objName);
                return;
            }

            obj.GetComponent<AIContorller>().AppointModel = aiModelName;
            obj.GetComponent<AIContorller>().ChangeActionModel(false);
        }

        /// <summary>
        /// Hides the minimap, then shows the notebook and the image box for key param 0 with text
        /// param 1, and stops the game. HideImageBox undoes each step.
        /// </summary>
        public static void ShowImageBox(OneEvent oneEvent)
        {
            GameObject map = GameObject.Find("MiniMapWindow_Mini");
            if (map != null)
            {
                map.transform.GetChild(0).gameObject.SetActive(false);
                map.GetComponent<MiniMapCtr>().HideBoolMap = true;
            }

            string imgKey = oneEvent.GetParamsValue<string>(0);
            string content = oneEvent.GetParamsValue<string>(1);

            UIGlobCtr.Instance.NoteBook.SetActive(true);
            UIGlobCtr.Instance.ImageDialogBox.Show(imgKey, content, 0f);
            LGame.Stop();
        }

        /// <summary>
        /// Params: 0 gif key, 1 text, 2 an integer passed to the gif box. Unlike ShowImageBox, the
        /// game keeps running.
        /// </summary>
        public static void ShowGifBox(OneEvent oneEvent)
        {
            string gifKey = oneEvent.GetParamsValue<string>(0);
            string content = oneEvent.GetParamsValue<string>(1);
            int yunchuizhi = oneEvent.GetParamsValue<int>(2);

            UIGlobCtr.Instance.GifDialogBox.Show(gifKey, content, yunchuizhi);
        }

        /// <summary>
        /// Mirrors ShowImageBox: shows the minimap again, hides the image box and resumes the game.
        /// The notebook set active by ShowImageBox is not changed here.
        /// </summary>
        public static void HideImageBox(OneEvent oneEvent)
        {
            GameObject map = GameObject.Find("MiniMapWindow_Mini");
            if (map != null)
            {
                map.transform.GetChild(0).gameObject.SetActive(true);
                map.GetComponent<MiniMapCtr>().HideBoolMap = false;
            }

            UIGlobCtr.Instance.ImageDialogBox.Hide();
            LGame.Run();
        }

        public static void HideGifBox(OneEvent oneEvent)
        {
            UIGlobCtr.Instance.GifDialogBox.Hide();
        }

        /// <summary>
        /// Hides the first child of the UI root, the minimap and the boss HP bar, each only if
        /// found, and sets the UI and map hide flags. StopHideUI reverses each step.
        /// </summary>
        public static void HideUI(OneEvent oneEvent)
        {
            GameObject ui = GameObject.Find("UI Root");
            if (ui != null)
            {
                ui.transform.GetChild(0).gameObject.SetActive(false);
                ui.GetComponent<UIGlobCtr>().HideBoolRoot = true;
            }

            GameObject map = GameObject.Find("MiniMapWindow_Mini");
            if (map != null)
            {
                map.transform.GetChild(0).gameObject.SetActive(false);
                map.GetComponent<MiniMapCtr>().HideBoolMap = true;
            }

            GameObject bossHp = GameObject.Find("BoosHPUI");
            if (bossHp != null)
            {
                bossHp.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        public static void StopHideUI(OneEvent oneEvent)
        {
            GameObject ui = GameObject.Find("UI Root");
            if (ui != null)
            {
                ui.transform.GetChild(0).gameObject.SetActive(true);
                ui.GetComponent<UIGlobCtr>().HideBoolRoot = false;
            }

            GameObject map = GameObject.Find("MiniMapWindow_Mini");
            if (map != null)
            {
                map.transform.GetChild(0).gameObject.SetActive(true);
                map.GetComponent<MiniMapCtr>().HideBoolMap = false;
            }

            GameObject bossHp = GameObject.Find("BoosHPUI");
            if (bossHp != null)
            {
                bossHp.transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Opens the enhance UI only if none named "EnhanceUI" exists. It hides the plot
        /// grandchild, turns off the plot UI, registers the UI, shows its guide and stops the game.
        /// </summary>
        public static void OpenStrengthenUI(OneEvent oneEvent)
        {
            GameObject strength = GameObject.Find("EnhanceUI");
            if (strength == null)
            {
                GameObject equipmentControler = UnityEngine.Object.Instantiate(GameResource.Load("Prefabs/UI/EnhanceUI")) as GameObject;
                equipmentControler.name = "EnhanceUI";
                equipmentControler.SetActive(true);

                GameObject uiRoot = GameObject.Find("UI Root");
                GameObject plot = uiRoot.GetComponent<UIGlobCtr>().pl;
                if (plot != null)
                {
                    plot.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                }
                UIGlobCtr globCtr = (UIGlobCtr)UnityEngine.Object.FindObjectOfType(typeof(UIGlobCtr));
                if (globCtr != null)
                {
                    globCtr.SetPlotUI(false);
                    globCtr.UIList.Add(equipmentControler);
                }

                // 指引
                LGuide.OtherGuide("Strengthen", LOtherLanguageInfo.GetValue("Strengthen"));
                LGame.Stop();
            }
        }

        /// <summary>
        /// Param 0 is an illustration id. It is added once; a repeat doesn't save again.
        /// </summary>
        public static void AddPicture(OneEvent oneEvent)
        {
            int refID = oneEvent.GetParamsValue<int>(0);

            if (!AchievementManager.Instance.AchievementData.IllustratedList.Contains(refID))
            {
                AchievementManager.Instance.AchievementData.IllustratedList.Add(refID);
                AchievementManager.Instance.Save();
            }
        }

        /// <summary>
        /// Plays effect name on Actchar. With no node, the effect binds to the object. A '#' list
        /// such as "NodeA#NodeB" plays one effect per node, and a single node plays one. An empty
        /// name does nothing.
        /// </summary>
        public static void PlayEffect(GameObject Actchar,string name,string nodeInfo)
        {
            if(string.IsNullOrEmpty(name))
            {
                return;
            }

            if (string.IsNullOrEmpty(nodeInfo))
            {
                Effect.PlayEffectByBindObj(name, Actchar);
            }
            else if(nodeInfo.Contains("#"))
            {
                string[] nodeArray = nodeInfo.Split('#');
                foreach (string s in nodeArray)
                {
                    Effect.PlayEffectByBindObj(name, Actchar, true, true, s);
                }
            }
            else
            {
                Effect.PlayEffectByBindObj(name, Actchar, true, true, nodeInfo);
            }
        }

        // 击杀阵营达到数量触发状态
        public static void KillCharStatusTrigger(OneEvent oneEvent)
        {
            // Only the first StatisticsKillCharByCamp entry on the sender is used. Its Paramet1 is
            // "count#dropModel" or a '|' list of those pairs.
            var killEvents = Status.GetCurrentStatusFuncEventList(StatusFuncType.StatisticsKillCharByCamp,oneEvent.Sender);
            if (killEvents.Count > 0)
            {
                EStatusFuncEvent killEvent = killEvents[0];

                int KilledCharCount = LPlayerStatus.GetCurrentPlayerStatus().KilledCharCount;

                if (killEvent.Paramet1.Contains('|'))
                {
                    string[] info = killEvent.Paramet1.Split('|');
                    // The thresholds are sorted and then walked from highest to lowest. For
                    // "10#A|20#B" with 15 kills, 20 is skipped and A is triggered. Duplicate
                    // thresholds make SortedDictionary.Add throw.
                    SortedDictionary<int, string> dic = new SortedDictionary<int, string>();
                    for (int i = 0; i < info.Length; i++)
                    {
                        string[] splityInfo = info[i].Split('#');
                        dic.Add(int.Parse(splityInfo[0]), splityInfo[1]);
                    }

                    // 次序倒数，超出限制则掉落
                    foreach (var d in dic.Reverse<KeyValuePair<int,string>>())
                    {
                        if (KilledCharCount >= d.Key)
                        {
                            TriggerKillCharStatus(d.Value);
                            break;
                        }
                    }
                }
                else
                {
                    string[] info = killEvent.Paramet1.Split('#');
                    int Require = int.Parse(info[0]);
                    // The single-pair form needs strictly more kills than required: "10#A"
                    // triggers at 11, not 10.
                    if (KilledCharCount > Require)
                    {
                        TriggerKillCharStatus(info[1]);
                    }
                }
            }
        }
        // 击杀阵营达到数量触发状态
        public static void TriggerKillCharStatus(string dropModelInfo)
        {
            // The kill count and camp list are reset before the drop is rolled, even when there is
            // no drop info, so counting starts again after each trigger.
            LPlayerStatus.GetCurrentPlayerStatus().KilledCharCount = 0;
            LPlayerStatus.GetCurrentPlayerStatus().KilledCharCampList.Clear();
            if (!string.IsNullOrEmpty(dropModelInfo))
            {
                Dictionary<int, int> dicRandomProps = LPlayerStatus.OneModelDropProps(dropModelInfo);
                if (dicRandomProps.Count > 0)
                {
                    LPlayerStatus.CreatDropProps(LPlayerStatus.GetCurrentPlayer(), dicRandomProps, true);
                }
            }
            else
            {
                Debug.Log("没有掉落信息");
            }
        }

        /// <summary>
        /// Creates the attribute display object once with ShowType 1 and keeps it on UIGlobCtr;
        /// later calls do nothing while it exists.
        /// </summary>
        public static void ShowCharAttribute(OneEvent oneEvent)
        {
            if (UIGlobCtr.Instance.CharAttributeObj == null)
            {
                UIGlobCtr.Instance.CharAttributeObj = new GameObject();
                UIGlobCtr.Instance.CharAttributeObj.name = "CharAttributeCtr1";
                if (UIGlobCtr.Instance.CharAttributeObj.GetComponent<CharAttributeCtr>() == null)
                {

                    UIGlobCtr.Instance.CharAttributeObj.AddComponent<CharAttributeCtr>();
                }
                UIGlobCtr.Instance.CharAttributeObj.GetComponent<CharAttributeCtr>().ShowType = 1;
            }
        }

        /// <summary>
        /// Like ShowCharAttribute, but ShowType 2 and a separate field, so both can exist together.
        /// </summary>
        public static void ShowCharDropInfo(OneEvent oneEvent)
        {
            if (UIGlobCtr.Instance.CharDropObj == null)
            {
                UIGlobCtr.Instance.CharDropObj = new GameObject();
                UIGlobCtr.Instance.CharDropObj.name = "CharAttributeCtr2";
                if (UIGlobCtr.Instance.CharDropObj.GetComponent<CharAttributeCtr>() == null)
                {

                    UIGlobCtr.Instance.CharDropObj.AddComponent<CharAttributeCtr>();
                }
                UIGlobCtr.Instance.CharDropObj.GetComponent<CharAttributeCtr>().ShowType = 2;
            }
        }

        /// <summary>
        /// Param 0 is the time scale and param 1 how long it lasts, passed to
        /// SkillEventsAct.TimeChange.
        /// </summary>
        public static void TimeChange(OneEvent oneEvent)
        {
            float timeScale = oneEvent.GetParamsValue<float>(0);
            float lastTime = oneEvent.GetParamsValue<float>(1);
            SkillEventsAct.TimeChange(timeScale, lastTime);
        }

        /// <summary>
        /// 开启隐藏小地图状态
        /// </summary>
        /// <param name="oneEvent"></param>
        public static void OpenBlackMiniMap(OneEvent oneEvent)
        {
            // Sets the global flag that turns on the hidden-minimap state.
            UIGlobCtr.Instance.BlackOpen = true;
        }

        /// <summary>
        /// 关闭隐藏小地图状态
        /// </summary>
        /// <param name="oneEvent"></param>
        public static void CloseBlackMiniMap(OneEvent oneEvent)
        {
            // Clears the flag set by OpenBlackMiniMap.
            UIGlobCtr.Instance.BlackOpen = false;
        }

        public static void GameEndScene(OneEvent oneEvent)
        {
            try
            {
                // Achievements, the pass record and stats all sit in one try block, so any failure
                // is only logged and the ending transition below still runs.
                LAchievement.DoAchievement(AchievementType.PassGateLevel, StatusManager.Instance.GStatus.DifficultyLevel);
                LAchievement.DoAchievement(AchievementType.PassGameTime, 1);
                LAchievement.DoAchievement(AchievementType.PassGameDeadTimes, 1);
                LAchievement.DoAchievement(AchievementType.PassGameUsed, 1);
                LAchievement.DoAchievement(AchievementType.GetMasteryNum, 1);
                OtherStatusManager.Instance.OtherStatus.PassGateIMRole = LPlayerStatus.GetCurrentPlayerStatus();
                OtherStatusManager.Instance.OtherStatus.IsPassGame = true;
                OtherStatusManager.Instance.Save();

                IMRole role = LPlayerStatus.GetCurrentPlayerStatus();
                // Difficulty 1 records the simple pass and player level; any other difficulty
                // records the difficult pass.
                if (StatusManager.Instance.GStatus.DifficultyLevel == 1)
                {
                    StatManager.SetIntStat("passgame_simple", 1);
                    StatManager.SetIntStat("passgame_simple_playerlevel", role.Level);
                }
                else
                {
                    StatManager.SetIntStat("passgame_difficult", 1);
                }

                int equipmentTotalLevel = 0;
                // One stat is set per equipment type with its prop id, and the total of all
                // equipment levels is stored after the loop.
                foreach (var equipment in role.EquipmentList)
                {
                    StatManager.SetIntStat("passgame_equipment_" + equipment.Type, equipment.PropsID);
                    equipmentTotalLevel += equipment.Level;
                }
                StatManager.SetIntStat("passgame_equipmenttotallevel", equipmentTotalLevel);
            }
            catch (Exception e)
            {

                Debug.Log("game end error:" + e.Message);

            }

            // After a 1.5 s black screen, the gate closes and the ending scene for the current
            // language loads, for example "ending_CH".
            SkillEventsAct.BlackScreen(1.5f, null, true, true, false, () =>
            {
                LGateShare.Instance.CloseGate();
                UnityEngine.SceneManagement.SceneManager.LoadScene("ending_" + LGame.CurrentLanguage);
            });
        }

        /// <summary>
        /// Param 0 names a character with an AIContorller and param 1 freezes or releases it.
        /// Freezing disables the AI, zeroes the Rigidbody velocity and sets the Animator speed to
        /// 0; releasing sets speed back to 1 and turns the AI on again.
        /// </summary>
        public static void CharStop(OneEvent oneEvent)
        {
            string objName = oneEvent.GetParamsValue<string>(0);
            bool isStop = oneEvent.GetParamsValue<bool>(1);
            GameObject onePerson = GameObject.Find(objName);
            if (onePerson == null)
            {
                Debug.Log("未找到对象" + objName);
                return;
            }
            
            AIContorller aic = onePerson.GetComponent<AIContorller>();
            aic.DisableAI = isStop;
            if (isStop)
            {
                Rigidbody rigidbody = onePerson.GetComponent<Rigidbody>();
                rigidbody.velocity = Vector3.zero;
                onePerson.GetComponent<Animator>().speed = 0;
            }
            else
            {
                onePerson.GetComponent<Animator>().speed = 1;
            }
        }

        /// <summary>
        /// Param 0 is the speed and param 1 whether to hold the negative colour effect.
        /// </summary>
        public static void ColorCorrectionEff(OneEvent oneEvent)
        {
            float cutSpeed = oneEvent.GetParamsValue<float>(0);
            bool isHold = oneEvent.GetParamsValue<bool>(1);
            SkillEventsAct.PlayNegativeColor(cutSpeed, isHold);
        }

        /// <summary>
        /// Param 0 names the dialog group, stored before ShowDialog runs since ShowDialog takes no
        /// arguments. Param 1 is the delay: 0 shows at once, any other value goes through Invoke.
        /// </summary>
        public static void ShowCommunication(OneEvent oneEvent)
        {
            UIGlobCtr.Instance.DialogGroupName = oneEvent.GetParamsValue<string>(0);

            float delay = oneEvent.GetParamsValue<float>(1);
            if (delay == 0.0f)
            {
                UIGlobCtr.Instance.ShowDialog();
            }
            else
            {
                UIGlobCtr.Instance.Invoke("ShowDialog", delay);
            }
        }

        /// <summary>
        /// Param 0 is a passive skill id, added only when positive, so 0 or missing does nothing.
        /// </summary>
        public static void AddPassiveSkill(OneEvent oneEvent)
        {
            int passiveSkillId = oneEvent.GetParamsValue<int>(0);
            if (passiveSkillId > 0)
            {
                LPlayerStatus.AddPassiveSkills(passiveSkillId, false);
            }
        }

        /// <summary>
        /// Param 0 is an event story id. A new "EventsObj" holder runs it through
        /// EventsObj.SetStory.
        /// </summary>
        public static void BeginEvents(OneEvent oneEvent)
        {
            int storyid = oneEvent.GetParamsValue<int>(0);

            GameObject storyObj = new GameObject();
            storyObj.name = "EventsObj";
            EventsObj so = storyObj.AddComponent<EventsObj>();
            so.SetStory(storyid);
        }

        /// <summary>
        /// Pauses the game through LGame.Pause; GameResume is its counterpart.
        /// </summary>
        public static void GamePause(OneEvent oneEvent)
        {
            LGame.Pause(null, true, true, null);
        }

        /// <summary>
        /// Resumes with a different third flag from EscPlot's resume call.
        /// </summary>
        public static void GameResume(OneEvent oneEvent)
        {
            LGame.Resume(null, true, false);
        }

        /// <summary>
        /// The pass key is the map name plus "_" and the DLC level number, added once and saved
        /// only when new. The PassDLC achievement gets the count of passed entries.
        /// </summary>
        public static void DLCGameEnd(OneEvent oneEvent)
        {
            if(!OtherStatusManager.Instance.OtherStatus.PassDlcList.Contains(LMapStatus.GetCurrentGate().MapName + "_" + LMapStatus.DlcLevelNum))
            {
                OtherStatusManager.Instance.OtherStatus.PassDlcList.Add(LMapStatus.GetCurrentGate().MapName + "_" + LMapStatus.DlcLevelNum);
                OtherStatusManager.Instance.Save();
            }


            LAchievement.DoAchievement(AchievementType.PassDLC, OtherStatusManager.Instance.OtherStatus.PassDlcList.Count);
            // On one named platform, the same pass count is also sent to that platform's
            // leaderboard.
            if(LConfig.PlatformName=="tencent")
            {
                TencentSDKManager.Instance.SetLeaderboard(OtherStatusManager.Instance.OtherStatus.PassDlcList.Count);
            }
            // The success display on the DLC tip controller starts 0.5 s later through Invoke.
            UIGlobCtr.Instance.DLCTipObj.GetComponent <DLCTipCtr>().Invoke("GameSucess",0.5f);
        }

        /// <summary>
        /// Param 0 is the DLC time limit, set on the DLC tip controller, with the global limit flag
        /// turned on.
        /// </summary>
        public static void SetDLCTime(OneEvent oneEvent)
        {
            UIGlobCtr.Instance.IsHaveLimitTime = true;
            UIGlobCtr.Instance.DLCTipObj.GetComponent<DLCTipCtr>().limitTime = oneEvent.GetParamsValue<float>(0);
        }

        /// <summary>
        /// Param 0 is the experience gained. When ChangeExp returns true, a language-specific
        /// level-up effect is parented to the gate camera at its origin, and the level-up sound
        /// plays through the first mission label's UISoundCtr, added if missing.
        /// </summary>
        public static void AddPlayerExp(OneEvent oneEvent)
        {
            GameObject currentPlayer = LPlayerStatus.GetCurrentPlayer();
            int exp = oneEvent.GetParamsValue<int>(0);
            if (LPlayerStatus.ChangeExp(currentPlayer.name, exp, currentPlayer.GetComponent<CharInstanceModel>()))
            {
                GameObject eff = Effect.PlayEffectByWorldPos("NewUpgrade_" + LGame.CurrentLanguage, Vector3.zero);
                eff.transform.parent = LWeather.GetGateCamera().transform;
                eff.transform.localPosition = Vector3.zero;


                GameObject taskNameObj = GameObject.Find("UIMissionsName");
                UISoundCtr soundCtr = taskNameObj.GetComponent<UISoundCtr>();
                if (soundCtr == null)
                {
                    soundCtr = taskNameObj.AddComponent<UISoundCtr>();
                }
                soundCtr.PlayUISoundClip("Prompt_Levelup", 0.0f, "SoundClips/UISoundClips/");
            }
        }

        /// <summary>
        /// Opens the dismantle UI only if none named "DismantleUI" exists, with the same plot
        /// hiding, registration and game stop as OpenStrengthenUI, but no guide.
        /// </summary>
        public static void OpenDismantleUI(OneEvent oneEvent)
        {
            GameObject dismantle = GameObject.Find("DismantleUI");
            if (dismantle == null)
            {
                GameObject dismantleControler = UnityEngine.Object.Instantiate(GameResource.Load("Prefabs/UI/DismantleUI")) as GameObject;
                dismantleControler.name = "DismantleUI";
                dismantleControler.SetActive(true);

                GameObject uiRoot = GameObject.Find("UI Root");
                GameObject plot = uiRoot.GetComponent<UIGlobCtr>().pl;
                if (plot != null)
                {
                    plot.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                }
                UIGlobCtr globCtr = (UIGlobCtr)UnityEngine.Object.FindObjectOfType(typeof(UIGlobCtr));
                if (globCtr != null)
                {
                    globCtr.SetPlotUI(false);
                    globCtr.UIList.Add(dismantleControler);
                }
                LGame.Stop();
            }
        }

        /// <summary>
        /// Param 0 turns the current player's PlayerController on or off.
        /// </summary>
        public static void EnablePlayerController(OneEvent oneEvent)
        {
            bool enable = oneEvent.GetParamsValue<bool>(0);
            LPlayerStatus.GetCurrentPlayer().GetComponent<PlayerController>().enabled = enable;
        }
        #endregion
        /// <summary>
        /// Reclaims mastery numbers 1, 2 and 3 in that order.
        /// </summary>
        public static void ReclaimAllMastery(OneEvent oneEvent)
        {
            LSkillMastery.ReclaimMastery(1);
            LSkillMastery.ReclaimMastery(2);
            LSkillMastery.ReclaimMastery(3);
        }
        /// <summary>
        /// Param 0 is the mastery number to reclaim.
        /// </summary>
        public static void ReclaimOneMastery(OneEvent oneEvent)
        {
            int masteryNum = oneEvent.GetParamsValue<int>(0);
            LSkillMastery.ReclaimMastery(masteryNum);
        }
    }
}
