/*
 * Tracks the current player's quests through their life cycle. Templates flagged AutoReceive are
 * granted when all their conditions pass, which creates a task record with one step record per
 * template step. Game events call TaskExcuteSweep with an execute type: each in-progress task's
 * matching steps go to the handlers in ExcuteProcess, a successful step copies its template's
 * target value and number into its record, and TaskComplate finishes the task once every record
 * matches. TaskFailureSweep advances each task's counter and fails it on timeout, a missing
 * required NPC or player death. State moves from Progress to Completed to GetRewards, or to
 * Failure, and receive, finish and failure show a notice in one of four UIMissionsName labels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using Assets.Scripts.Model.Entity;
using Lemon;
using Newtonsoft.Json;
using Assets.Scripts.Model.InstanceModel;
using System.Linq;

namespace Assets.Scripts.Model.Logic
{
	public class LPlayerTaskStatus
	{
		#region == var
		/// <summary>
		/// Maps each execute type to the handler that decides whether a step is satisfied. A
		/// handler gets the context, the task record and the step template, and returns true on
		/// success.
		/// </summary>
		public static Dictionary<TaskExcuteType, Func<TaskContext, IMRoleTask, ETaskExcute, bool>> ExcuteProcess;
		/// <summary>
		/// FindTaskTrack returns early for any step ID listed here.
		/// </summary>
		public static  List<int> TaskStepTrack = new List<int>();
		#endregion
		#region
		/// <summary>
		/// Runs once before the class is first used, so every dispatch in TaskExcute sees the full
		/// table. Dictionary.Add throws on a repeated key, so each type can be registered only
		/// once.
		/// </summary>
		static  LPlayerTaskStatus()
		{
			 
			ExcuteProcess = new Dictionary<TaskExcuteType, Func<TaskContext, IMRoleTask, ETaskExcute, bool>>();
			ExcuteProcess.Add(TaskExcuteType.FinishTask, TaskExcuteProcesser.FinishTask);
			ExcuteProcess.Add(TaskExcuteType.GetProps, TaskExcuteProcesser.GetProps);
			ExcuteProcess.Add(TaskExcuteType.KillMonster, TaskExcuteProcesser.KillMonster);
			ExcuteProcess.Add(TaskExcuteType.DramaHappened, TaskExcuteProcesser.DramaHappened);
			ExcuteProcess.Add(TaskExcuteType.ArriveAtAPlace, TaskExcuteProcesser.ArriveAtAPlace);
			ExcuteProcess.Add(TaskExcuteType.DoorIsOpen, TaskExcuteProcesser.DoorIsOpen);
			ExcuteProcess.Add(TaskExcuteType.TipsHappened, TaskExcuteProcesser.TipsHappened);
			ExcuteProcess.Add(TaskExcuteType.UseProps, TaskExcuteProcesser.UseProps);
			
			ExcuteProcess.Add(TaskExcuteType.PlayerUseSkill, TaskExcuteProcesser.PlayerUseSkill);
			ExcuteProcess.Add(TaskExcuteType.PlayerUseSkillWithState, TaskExcuteProcesser.PlayerUseSkillWithState);
			ExcuteProcess.Add(TaskExcuteType.PlayerUseSkillHit, TaskExcuteProcesser.PlayerUseSkillHit);
			ExcuteProcess.Add(TaskExcuteType.PlayerUseSkillHitWithTargetState, TaskExcuteProcesser.PlayerUseSkillHitWithTargetState);
			ExcuteProcess.Add(TaskExcuteType.PlayerUseSkillHitWithTargetDown, TaskExcuteProcesser.PlayerUseSkillHitWithTargetDown);
			ExcuteProcess.Add(TaskExcuteType.PlayerKillWithTargetState, TaskExcuteProcesser.PlayerKillWithTargetState);
			ExcuteProcess.Add(TaskExcuteType.PlayerKillWithTimeAndNum, TaskExcuteProcesser.PlayerKillWithTimeAndNum);
			ExcuteProcess.Add(TaskExcuteType.PlayerNotHurtWithTime, TaskExcuteProcesser.PlayerNotHurtWithTime);
			#endregion
			 

		}
		
		

		#region   sweep


		/// <summary>
		/// Tries to receive every template flagged AutoReceive. TaskReceive drops templates whose
		/// conditions fail, and AddTaskTemplate drops ones the player already holds, so repeated
		/// sweeps add nothing new.
		/// </summary>
		public static void TaskReceiveSweep(TaskContext context)
		{
			List<ETask> taskTemplateList = LBase.ListAllObject<ETask>();
			foreach (var taskTemplate in taskTemplateList)
			{
				if (!taskTemplate.AutoReceive)
				{
					continue;
				}

				TaskReceive(taskTemplate);
			}
		}
		public static void TaskFailureSweep(TaskContext context)
		{
			IMRole roleState = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
			
			if (roleState == null)
			{
				return;
			}
			// Iterates a copy, so the task list can change during the loop without invalidating
			// the enumerator.
			foreach (IMRoleTask taskStatus in new List<IMRoleTask>(roleState.TaskList))
			{
				TaskFailure(context, taskStatus);
			}
		}
		public static void TaskExcuteSweep(TaskContext context, TaskExcuteType excuteType)
		{
			IMRole roleState = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
			if (roleState == null)
			{
				return;
			}


			// Stores the role on the context before dispatch so handlers can read the player's
			// data.
			context.RoleData = roleState;
			// Copies the list because finishing a task can run reward events in the middle of the
			// loop.
			List<IMRoleTask> taskList = new List<IMRoleTask>(roleState.TaskList);
			foreach (var taskStatus in taskList)
			{
				TaskExcute(context, excuteType, taskStatus);
				// Completion is checked right after each task's execute pass, so a step satisfied
				// by this event can finish its task in the same sweep.
				TaskComplate(context, taskStatus);
			}
		}
		/// <summary>
		/// Enumerates TaskList directly, so nothing called from TaskExcuteClear may add or remove
		/// tasks.
		/// </summary>
		public static void TaskExcuteClearSweep(TaskContext context, TaskExcuteType excuteType)
		{
			IMRole roleState = LPlayerStatus.GetCurrentPlayerStatus();
			if (roleState == null)
			{
				return;
			}
			context.RoleData = roleState;
			foreach (var taskStatus in roleState.TaskList)
			{
				TaskExcuteClear(context, excuteType, taskStatus);
			}
		}

		#endregion
		#region 

		public static void TaskReceive(ETask taskTemplate)
		{
			if (!CanReceiveTask(taskTemplate))
			{
				return;
			}
			// False when the player already holds a task with this template ID, in which case no
			// notice is shown.
			bool isAdded= AddTaskTemplate(taskTemplate);
			if (isAdded==true)
			{
				// Picks the first empty label among UIMissionsName to UIMissionsName4. Example:
				// slot 1 shows "A", slot 2 is empty, receiving "B" moves on to slot 2 and uses it.
				// If a filled slot already shows this name, the method returns with no sound or
				// tracker update. If all four are filled, the fourth is overwritten.
				GameObject UIMissionsName = GameObject.Find("UIMissionsName");
				if (!string.IsNullOrEmpty(UIMissionsName.GetComponent<UILabel>().text))
				{

					//判断重复
					if (UIMissionsName.GetComponent<UILabel>().text != taskTemplate.Name)
					{
						UIMissionsName = GameObject.Find("UIMissionsName2");
					}
					else
					{
						return;//应该不会存在重名情况

					}
				}

				if (!string.IsNullOrEmpty(UIMissionsName.GetComponent<UILabel>().text))
				{
					//判断重复
					if (UIMissionsName.GetComponent<UILabel>().text != taskTemplate.Name)
					{
						UIMissionsName = GameObject.Find("UIMissionsName3");
					}
					else
					{
						return;//应该不会存在重名情况

					}
				}
				if (!string.IsNullOrEmpty(UIMissionsName.GetComponent<UILabel>().text))
				{
					//判断重复
					if (UIMissionsName.GetComponent<UILabel>().text != taskTemplate.Name)
					{
						UIMissionsName = GameObject.Find("UIMissionsName4");
					}
					else
					{
						return;//应该不会存在重名情况

					}
				}
				UISoundCtr sound = UIMissionsName.gameObject.GetComponent<UISoundCtr>();
				if (sound == null)
				{
					sound = UIMissionsName.gameObject.AddComponent<UISoundCtr>();
				}
				sound.PlayUISoundClip("Prompt_taskacqu", 0.0f, "SoundClips/UISoundClips/");
				// Child 1 of the label is the icon sprite: main tasks get "RWMain", others
				// "RWUnMain".
				GameObject UIMissionsNamepic = UIMissionsName.transform.GetChild(1).gameObject;
				
				UIMissionsNamepic.GetComponent<UISprite>().enabled = true;
				if (taskTemplate.IsMain == true)
				{
					

					UIMissionsNamepic.GetComponent<UISprite>().spriteName = "RWMain";
					
				}
				else {
					
					
					UIMissionsNamepic.GetComponent<UISprite>().spriteName = "RWUnMain";

				}

				UIMissionsName.GetComponent<UILabel>().text = taskTemplate.Name;
				GameObject UIroot = GameObject.Find("UI Root");
				// Enables the first child camera of UI Root so the notice renders, then restarts
				// the alpha tween from the beginning so the notice fades in again even if it has
				// played before.
				Camera UIroot_Camera = UIroot.transform.GetChild(0).GetComponent<Camera>();
				UIroot_Camera.enabled = true;
				UIMissionsName.GetComponent<TweenAlpha>().ResetToBeginning();
				UIMissionsName.GetComponent<TweenAlpha>().enabled = true;
				// The tracker is reached by position: the first child of UI Root's fourth child.
				// If it lacks a TextTaskTrack, the method ends quietly.
				GameObject allowpic = UIroot.transform.GetChild(3).GetChild(0).gameObject;
				TextTaskTrack tracker = allowpic.GetComponent<TextTaskTrack>();
				if (tracker == null)
				{
					return;
				}
				// The tracker is updated only when it already lists tasks. Main tasks go into
				// TaskID and others into UnMainTaskID, and NowTrackTask follows the new task in
				// either case.
				if (tracker.ListTasks.Count > 0)
				{
					if (taskTemplate.IsMain)
					{
						tracker.TaskID = taskTemplate.ID.ToString();
						tracker.FindTargetTaskUnderway();
					}
					else
					{
						tracker.UnMainTaskID = taskTemplate.ID.ToString();
						tracker.FindUnMainTargetTaskUnderway();
					}
					tracker.NowTrackTask = taskTemplate.ID.ToString();
				}
			}
		}


		/// <summary>
		/// Only Progress tasks are evaluated. Every template step of this type is run, not just the
		/// first. On success the matching record receives the template's target value and number,
		/// which is what TaskComplate later compares.
		/// </summary>
		public static void TaskExcute(TaskContext context, TaskExcuteType excuteType, IMRoleTask taskStatus)
		{
			if (taskStatus.State != IMRoleTaskState.Progress)
			{
				return;
			}

			List<ETaskExcute> excuteTemplateList = GetTaskExcuteType(excuteType, taskStatus.TaskTemplateID);
			if (excuteTemplateList.Count == 0)
			{
				return;
			}


			foreach (var excuteTemplate in excuteTemplateList)
			{

				// A missing or null handler logs and returns, so any later steps of this type in
				// the same task are not evaluated.
				if (!ExcuteProcess.ContainsKey(excuteTemplate.ExcuteType) || ExcuteProcess[excuteTemplate.ExcuteType] == null)
				{
					Debug.Log("TaskExcute need Define ConditionType:" + excuteTemplate.ExcuteType);
					return;
				}
				bool isSeccess = ExcuteProcess[excuteTemplate.ExcuteType](context, taskStatus, excuteTemplate);

				if (isSeccess)
				{
					foreach (var excuteStatus in taskStatus.ExcuteList)
					{
						if (excuteStatus == null)
						{
							continue;
						}
						// Records link to template steps through TaskTemplateStepID, and only the
						// first matching record is updated.
						if (excuteStatus.TaskTemplateStepID == excuteTemplate.ID)
						{
							excuteStatus.TargetValue = excuteTemplate.TargetValue;
							excuteStatus.TargetNum = excuteTemplate.TargetNum;
							FindTaskTrack(taskStatus.TaskTemplateID, excuteStatus.TaskTemplateStepID);
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Refreshes the "AllowPic" tracker when this task is the one shown as main (TaskID) or
		/// side (UnMainTaskID). Those IDs are strings, so the int is concatenated with an empty
		/// string for comparison: 105 becomes "105".
		/// </summary>
		private static void FindTaskTrack(int taskid,int stepid)
		{
			if (TaskStepTrack.Contains(stepid))
			{
				return;
			}
			GameObject trackObj = GameObject.Find("AllowPic");
			if (trackObj != null)
			{
				TextTaskTrack track = trackObj.GetComponent<TextTaskTrack>();
				if (track.TaskID == string.Empty + taskid)
				{
					track.FindTargetTaskUnderway();
				}
				else if (track.UnMainTaskID == string.Empty + taskid)
				{
					track.FindUnMainTargetTaskUnderway();
				}
			}
		}
		/// <summary>
		/// Undoes progress by setting every record whose template type equals excuteType back to an
		/// empty value and 0.
		/// </summary>
		public static void TaskExcuteClear(TaskContext context, TaskExcuteType excuteType, IMRoleTask taskStatus)
		{
			if (taskStatus.State != IMRoleTaskState.Progress)
			{
				return;
			}
			
				foreach (var excuteStatus in taskStatus.ExcuteList)
				{
					if (excuteStatus == null)
					{
						continue;
					}
					ETaskExcute excuteTemplate = LBase.Get<ETaskExcute>(excuteStatus.TaskTemplateStepID);
					 
					if (excuteTemplate.ExcuteType == excuteType)
					{
						// For timed kills, the template's TargetValue is the limit, parsed with
						// the invariant culture so "2.5" reads the same in any locale. The context
						// must carry a "TaskCtr" param. Progress and the timer reset only once
						// PlayerKillWithTime exceeds the limit. Example: limit "10" with a timer
						// of 12 resets, while a timer of 8 keeps progress.
						if (excuteTemplate.ExcuteType == TaskExcuteType.PlayerKillWithTimeAndNum)
						{
							TaskCtr taskCtr = context.GetParamsValue<TaskCtr>("TaskCtr");
							float timeLimit = float.Parse(excuteTemplate.TargetValue, CultureInfo.InvariantCulture);
							if (taskCtr.PlayerKillWithTime > timeLimit)
							{
								excuteStatus.TargetValue = string.Empty;
								excuteStatus.TargetNum = 0;
								taskCtr.PlayerKillWithTime = 0;
							}
						}
						else {
							
							excuteStatus.TargetValue = string.Empty;
							excuteStatus.TargetNum = 0;
						}
					}
				}
			 
		}

		/// <summary>
		/// LastTime grows by 1 per call, so FailureTimeLength counts calls rather than clock time.
		/// Example: with a length of 3, calls one to three leave LastTime at 3 or less, and the
		/// fourth call makes it 4, which fails the task. A length of 0 or less disables the
		/// timeout.
		/// </summary>
		public static void TaskFailure(TaskContext context, IMRoleTask taskStatus)
		{
			if (taskStatus.State != IMRoleTaskState.Progress)
			{
				return;
			}

			taskStatus.LastTime += 1;
			 
			ETask taskTemplate = LBase.Get<ETask>(taskStatus.TaskTemplateID);
			if (taskTemplate.FailureTimeLength > 0 && taskStatus.LastTime > taskTemplate.FailureTimeLength)
			{
				TaskFailure( taskStatus);
				return;
			}
			
			// FailureLiveNpc holds '|'-separated names. The task fails as soon as any name is
			// absent, compared case-insensitively, from the context's "LiveNpcList". If the
			// context has no such list, every name is skipped.
			if (!string.IsNullOrEmpty(taskTemplate.FailureLiveNpc))
			{
				string[] npcList = taskTemplate.FailureLiveNpc.Split('|');
				foreach (var npcname in npcList)
				{
					if (context.GetParamsValue<List<string>>("LiveNpcList") == null)
					{
						continue;
					}
					if (!context.GetParamsValue<List<string>>("LiveNpcList").Any(c => c.ToLower() == npcname.ToLower()))
					{
						TaskFailure( taskStatus);
						return;
					}
				}
			}

			// A null current player fails tasks whose template sets PlayerDeadFailure.
			if (LPlayerStatus.GetCurrentPlayer() == null && taskTemplate.PlayerDeadFailure)
			{
				TaskFailure( taskStatus);
			}

			return;
		}
		

		/// <summary>
		/// Fails any task not yet rewarded, including a Completed one. It then fires the gate
		/// events of type TaskFailure owned by the task's template ID before showing the notice.
		/// </summary>
		public static void TaskFailure(IMRoleTask taskStatus)
		{
			if (taskStatus == null)
			{
				return;
			}
			if (taskStatus.State == IMRoleTaskState.GetRewards)
			{
				return;
			}
			
			 
			taskStatus.State = IMRoleTaskState.Failure;
			
			List<EGateGameEvent> GameEventList = LObjectIndex.ListGateGameEventByTypeAndOwnerID(GateModelType.TaskFailure, taskStatus.TaskTemplateID);
			
	
			if (GameEventList.Count > 0)
			{
				EventManager.ExcuteAllEvent(GameEventList, null);
			}

			// Unlike receive and finish, there is no duplicate-name check here. It takes the first
			// empty label and falls through to the fourth if all are filled.
			GameObject UIMissionsName = GameObject.Find("UIMissionsName");
			if (!string.IsNullOrEmpty(UIMissionsName.GetComponent<UILabel>().text))
			{
				UIMissionsName=GameObject.Find("UIMissionsName2");
			}
			if (!string.IsNullOrEmpty(UIMissionsName.GetComponent<UILabel>().text))
			{
				UIMissionsName = GameObject.Find("UIMissionsName3");
			}
			if (!string.IsNullOrEmpty(UIMissionsName.GetComponent<UILabel>().text))
			{
				UIMissionsName = GameObject.Find("UIMissionsName4");
			}
			GameObject UIMissionsNamepic = UIMissionsName.transform.GetChild(1).gameObject;
			UISoundCtr sound = UIMissionsName.gameObject.GetComponent<UISoundCtr>();
			if (sound == null)
			{
				sound = UIMissionsName.gameObject.AddComponent<UISoundCtr>();
			}
			sound.PlayUISoundClip("UI_Click-invalid", 0.0f, "SoundClips/UISoundClips/");
			ETask taskTemplate = LBase.Get<ETask>(taskStatus.TaskTemplateID);
			UIMissionsNamepic.GetComponent<UISprite>().enabled = true;
			// "RWX" is the failure icon.
			UIMissionsNamepic.GetComponent<UISprite>().spriteName = "RWX";
			UIMissionsName.GetComponent<UILabel>().text = taskTemplate.Name;
			GameObject UIroot = GameObject.Find("UI Root");
			Camera UIroot_Camera = UIroot.transform.GetChild(0).GetComponent<Camera>();
			UIroot_Camera.enabled = true;
			UIMissionsName.GetComponent<TweenAlpha>().ResetToBeginning();
			UIMissionsName.GetComponent<TweenAlpha>().enabled = true; 

			GameObject allowpic= UIroot.transform.GetChild(3).GetChild(0).gameObject;
			TextTaskTrack tracker = allowpic.GetComponent<TextTaskTrack>();
			// Clears the side-task tracking fields only if they point at this task. The main-task
			// fields are left as they are.
			if (tracker.UnMainTaskID == taskStatus.TaskTemplateID.ToString())
			{
				tracker.UnMainTaskID = string.Empty;
			}
			if (tracker.NowTrackUnMainTask==taskStatus.TaskTemplateID.ToString())
			{
				tracker.NowTrackUnMainTask = string.Empty;
			}
		}

		/// <summary>
		/// Compares each template step with its record: the value case-insensitively and the number
		/// exactly. Template steps with no record are skipped. Example: a template with "Wolf"/3
		/// matches a record with "wolf"/3. A fresh record with ""/0 matches only a template with
		/// ""/0.
		/// </summary>
		public static void TaskComplate(TaskContext context, IMRoleTask taskStatus)
		{
			if (taskStatus.State != IMRoleTaskState.Progress)
			{
				return;
			}

			ETask taskTemplate = LBase.Get<ETask>(taskStatus.TaskTemplateID);

			bool isAllComplate = true;
			foreach (var excuteTemplate in taskTemplate.ExcuteList)
			{
				IMRoleTaskExcute excuteStatus =
				taskStatus.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excuteTemplate.ID);
				if (excuteStatus == null)
				{
					continue;
				}

				if (excuteTemplate.TargetValue.ToLower() != excuteStatus.TargetValue.ToLower()
					||
					excuteTemplate.TargetNum != excuteStatus.TargetNum)
				{
					isAllComplate = false;
					break;
				}
			}
			if (isAllComplate)
			{
			
				 
				
				TaskFinish(context,taskStatus);
			}
			
		}

		/// <summary>
		/// Copies every target into its record, sets Completed and, if AutoHandover is set, pays
		/// rewards at once. All of this happens before the notice, so a duplicate-name return below
		/// skips only the UI.
		/// </summary>
		public static void TaskFinish(TaskContext context, IMRoleTask taskStatus)
		{
			ETask taskTemplate = LBase.Get<ETask>(taskStatus.TaskTemplateID );
		
			foreach (var excuteTemplate in taskTemplate.ExcuteList)
			{
				IMRoleTaskExcute excuteStatus =
				taskStatus.ExcuteList.FirstOrDefault(c => c.TaskTemplateStepID == excuteTemplate.ID);
				if (excuteStatus == null)
				{
					continue;
				}
				excuteStatus.TargetValue = excuteTemplate.TargetValue; 
				excuteStatus.TargetNum = excuteTemplate.TargetNum;
			}
			taskStatus.State = IMRoleTaskState.Completed;
			if (taskTemplate.AutoHandover)
			{
				TaskGetRewards(context, taskStatus);
			}


			GameObject UIMissionsName = GameObject.Find("UIMissionsName");
			if (!string.IsNullOrEmpty(UIMissionsName.GetComponent<UILabel>().text))
			{
				//处理重复
				if (UIMissionsName.GetComponent<UILabel>().text != taskTemplate.Name)
				{
					UIMissionsName = GameObject.Find("UIMissionsName2");
				}
				else
				{
					return;//应该不会存在重名情况
				}
			}

			if (!string.IsNullOrEmpty(UIMissionsName.GetComponent<UILabel>().text))
			{
				//处理重复
				if (UIMissionsName.GetComponent<UILabel>().text != taskTemplate.Name)
				{
					UIMissionsName = GameObject.Find("UIMissionsName3");
				}
				else
				{
					return;//应该不会存在重名情况
				}
			}
			if (!string.IsNullOrEmpty(UIMissionsName.GetComponent<UILabel>().text))
			{
				//处理重复
				if (UIMissionsName.GetComponent<UILabel>().text != taskTemplate.Name)
				{
					UIMissionsName = GameObject.Find("UIMissionsName4");
				}
				else
				{
					return;//应该不会存在重名情况
				}
			}
			GameObject UIMissionsNamepic = UIMissionsName.transform.GetChild(1).gameObject;
			// Child 0 is the background sprite, which is enabled only for the completion notice.
			GameObject UIMissionsNameBg = UIMissionsName.transform.GetChild(0).gameObject;
			UISoundCtr sound = UIMissionsName.gameObject.GetComponent<UISoundCtr>();
			if (sound == null)
			{
				sound = UIMissionsName.gameObject.AddComponent<UISoundCtr>();
			}
			sound.PlayUISoundClip("Prompt_taskcompletes", 0.0f, "SoundClips/UISoundClips/");
			UIMissionsNamepic.GetComponent<UISprite>().enabled = true;
			UIMissionsNameBg.GetComponent<UISprite>().enabled = true;
			UIMissionsNamepic.GetComponent<UISprite>().spriteName = "RWgou";
			UIMissionsName.GetComponent<UILabel>().text = taskTemplate.Name;
			GameObject UIroot = GameObject.Find("UI Root");
			Camera UIroot_Camera = UIroot.transform.GetChild(0).GetComponent<Camera>();
			UIroot_Camera.enabled = true;
			UIMissionsName.GetComponent<TweenAlpha>().ResetToBeginning();
			UIMissionsName.GetComponent<TweenAlpha>().enabled = true;

		}

		/// <summary>
		/// Looks up the task by template ID in the current player's list and does nothing if the
		/// player does not hold it.
		/// </summary>
		public static void TaskGetRewards(TaskContext context, int taskid)
		{
			IMRole roleState = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);
			var taskStatus = roleState.TaskList.FirstOrDefault(c => c.TaskTemplateID == taskid);
			if (taskStatus != null)
			{
				TaskGetRewards(context, taskStatus);
			}
		}
		/// <summary>
		/// Only Completed tasks pay out. Each EGameEvent becomes a OneEvent carrying its name and
		/// parameters, and the events run in list order. The state then becomes GetRewards, so a
		/// second call does nothing.
		/// </summary>
		public static void TaskGetRewards(TaskContext context, IMRoleTask taskStatus)
		{
			if (taskStatus.State != IMRoleTaskState.Completed)
			{
				return;
			}

			ETask taskTemplate = LBase.Get<ETask>(taskStatus.TaskTemplateID);
			foreach (var oneEvent in taskTemplate.EventList)
			{

				EGameEvent gameEvent = oneEvent;

				OneEvent eventData = new OneEvent();
				eventData.Name = gameEvent.EventName;
				eventData.Params = gameEvent.GetAllParamet();
				EventManager.ExcuteEvent(eventData);
			}

			taskStatus.State = IMRoleTaskState.GetRewards;
			Debug.Log("TaskGetRewards ShowReward need TaskCtr");
		}




		/// <summary>
		/// Returns null for an unknown template ID and an empty list when no step has this type.
		/// </summary>
		public static List<ETaskExcute> GetTaskExcuteType(TaskExcuteType excuteType, int taskTemplateID)
		{
			ETask taskTemplate = LBase.Get<ETask>(taskTemplateID);
			if (taskTemplate == null)
			{
				return null;
			}
			return taskTemplate.ExcuteList.Where(c => c.ExcuteType == excuteType).ToList();
		}


		/// <summary>
		/// Each condition row becomes a OneConditions. CompareType is parsed case-insensitively, so
		/// "equal" and "Equal" both work, while Enum.Parse throws on an unknown name. A template
		/// with no conditions is always receivable.
		/// </summary>
		public static bool CanReceiveTask(ETask taskTemplate)
		{
			var conditionList = taskTemplate.ConditionList.ToList();
			List<OneConditions> conditions = new List<OneConditions>();
			foreach (var condition in conditionList)
			{
				conditions.Add(new OneConditions()
				{
					Name = condition.SystemVariable,
					CompareType =
				(CompareType)Enum.Parse(typeof(CompareType), condition.CompareType, true),
					TargetValue = condition.TargetValue,
					Parameters = condition.Parameters
				});
			}
			if (conditionList.Count == 0)
			{
				return true;
			}
			return ConditionsManager.AllConditionsAgreed(conditions);
		}



		/// <summary>
		/// Allows one task record per template ID per player. A held task of any state, whether
		/// failed or rewarded, blocks receiving that template again. Each step record starts with
		/// an empty value and 0, the not-done baseline that TaskComplate compares against.
		/// </summary>
		public static bool AddTaskTemplate(ETask taskTemplate)
		{
			IMRole roleState = LPlayerStatus.FindPlayerStatus(LPlayerStatus.CurrentPlayer);


			if (roleState.TaskList.Any(c => c.TaskTemplateID == taskTemplate.ID))
			{
				return false;
			}
			 
			var taskStatus = new IMRoleTask()
			{
				ID = Guid.NewGuid().ToString(),
				TaskTemplateID = taskTemplate.ID,
				ReceiveTime = DateTime.Now,
				ComplateTime = DateTime.Now,
				State = IMRoleTaskState.Progress,
			};
			// The task joins the list before its step records are built, and each record links
			// back to it through PlayerTaskID, the new GUID.
			roleState.TaskList.Add(taskStatus);

			foreach (var excute in taskTemplate.ExcuteList)
			{
				taskStatus.ExcuteList.Add(new IMRoleTaskExcute()
				{
					PlayerTaskID = taskStatus.ID,
					TaskTemplateStepID = excute.ID,
					BeginTime = DateTime.Now,
					EndTime = DateTime.Now,
					TargetValue = string.Empty,
					TargetNum = 0,
				});
			}
			return true;
		}





		#endregion
	}
}
