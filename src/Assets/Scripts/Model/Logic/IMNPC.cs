/*
 * Keeps one NPC's AI state: the current and previous action, the actions it can run, its spawn
 * pose, move speeds and fight-phase data. LoadActionModel looks up a model by name and clears
 * ActionList. It then builds one action object per table row, chosen by the row's type, and parses
 * that row's string parameters into fields. Last, it makes sure a Talk and a WalkTo action exist.
 * Most other methods find the first action of one type in ActionList and pass the call on. They
 * return quietly, or return false, when there is no such action, so they do nothing until
 * LoadActionModel has filled the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Model.Entity;
using DG.Tweening;
using Lemon;
using UnityEngine;


namespace Assets.Scripts.Model.Logic
{
	[Serializable]
	public class IMNPC
	{
		/// <summary>
		/// Both fields are set to null by LoadActionModel before the list is rebuilt.
		/// </summary>
		public NPCAction PreviousAction;
		public NPCAction CurrentAction;
		public List<NPCAction> ActionList = new List<NPCAction>();

		public Vector3 BornPosition;

		public Quaternion BornRotation;

		public NPCAnimatorState NPCAnimatorState;
		/// <summary>
		/// Nullable so that "no look target" can be told apart from the origin. MoveTo and
		/// LookAtPlayer write it.
		/// </summary>
		public Vector3? CurrentLookAt;

		/// <summary>
		/// Starts as Run; NPCAction.MoveTo overwrites it on each move request.
		/// </summary>
		public MoveType MoveType = MoveType.Run;
		public float AdditionSpeed = 1 ;
		public float RunSpeed;

		public float WalkSpeed;

		public SpaceRange ActionRange;

		public AIContorller AICtr;

		//----下面的参数为战斗使用---
		//战斗主行为
		public ECharFightActionModel FightActionModel;
		//战斗阶段
		public List<ECharFightActionStep> FightActionStepList;
		/// <summary>
		/// Holds the ID of the HP-phase step that matched when the Fight action was loaded.
		/// </summary>
		public int CurrentFightStepID;
		public float CurrentTime;

		//是否正在返回出生点
		public bool IsBackToBorn = false;
		public bool CanNotBackToBorn = false;


		/// <summary>
		/// 设置走去的目的地
		/// </summary>
		/// <param name="point"></param>
		/// <param name="moveType"></param>
		public void SetWalkTo(Vector3 point, MoveType moveType, bool isBackToBorn = false)
		{
			// Returns without changing IsBackToBorn when ActionList has no WalkTo entry, for
			// example before LoadActionModel has run.
			NPCWalkToAction action = (NPCWalkToAction)ActionList.FirstOrDefault(c => c.Type == NPCActionType.WalkTo);
			if (action == null)
				return;
			action.TargetPoint = point;
			action.MoveType = moveType;
			// The flag is set only after a WalkTo action was found; AddToFightHostilityList clears
			// it again.
			IsBackToBorn = isBackToBorn;
		}

		/// <summary>
		/// 设置是否进入对话状态
		/// </summary>
		/// <param name="isTalk"></param>
		public void SetTalk(bool isTalk)
		{
			NPCTalkAction action = (NPCTalkAction)ActionList.FirstOrDefault(c => c.Type == NPCActionType.Talk);
			if (action == null)
				return;
			action.IsTalk = isTalk;
			// Turning talk off ends the action, and EndAction also finishes any running story
			// action.
			if (!isTalk)
				action.EndAction();
		}

		/// <summary>
		/// 设置寻找目标的时间
		/// </summary>
		/// <param name="findTargetTime">寻找目标的时间</param>
		public void SetFightFindTime(float findTargetTime)
		{
			NPCFightAction action = (NPCFightAction)ActionList.FirstOrDefault(c => c.Type == NPCActionType.Fight);
			if (action == null)
				return;
			action.FindTargetTime = findTargetTime;
		}

		public void AddToFightHostilityList(GameObject target)
		{
			// Cleared before the lookup, so entering combat stops the return to spawn even when
			// there is no Fight action.
			IsBackToBorn = false;
			NPCFightAction action = (NPCFightAction)ActionList.FirstOrDefault(c => c.Type == NPCActionType.Fight);
			if (action == null)
				return;
			action.AddToHostilityList(target);
		}

		public void SetFightForceToThink()
		{
			NPCFightAction action = (NPCFightAction)ActionList.FirstOrDefault(c => c.Type == NPCActionType.Fight);
			if (action == null)
				return;
			action.ForceToThink();
		}

		public void AddFightHostility(TargetInfo target)
		{
			NPCFightAction action = (NPCFightAction)ActionList.FirstOrDefault(c => c.Type == NPCActionType.Fight);
			if (action == null)
				return;
			// Adds the TargetInfo as given, with no check for an entry that is already there.
			action.HostilityList.Add(target);
		}

		public bool InFightHostility(GameObject target)
		{
			NPCFightAction action = (NPCFightAction)ActionList.FirstOrDefault(c => c.Type == NPCActionType.Fight);
			if (action == null)
				return false;
			// Matches by GameObject reference, so only the exact same object counts.
			return action.HostilityList.Any(c=>c.TargetObj == target);
		}

		public void NPCSkillAttack(int skillCommend, CharCtr cCtr)
		{
			// Only the first Fight action gets the skill command; the break stops the search
			// there.
			for (int i = 0; i < ActionList.Count; i++)
			{
				if(ActionList[i].Type == NPCActionType.Fight)
				{
					((NPCFightAction)ActionList[i]).CastNPCSkill(skillCommend,  cCtr);
					break;
				}
			}
		}

		/// <summary>
		/// Rebuilds ActionList from the model named modelName. The IMNPC keeps the resulting
		/// actions and fight data.
		/// </summary>
		public void LoadActionModel(AIContorller self,string modelName)
		{
			ECharActionModel am = LObjectIndex.GetCharActionModelByModelName(modelName);

			// An unknown model name returns before the list is cleared, so the old actions stay in
			// place.
			if (am == null) return;
			// Guide settings are copied only when no story action is active, so the model does not
			// override a story action's guide.
			if (string.IsNullOrEmpty(self.StoryActionID))
			{
				self.IsGuideMode = am.IsGuideMode;
				self.IsGuideModeLoop = am.IsGuideModeLoop;
				self.GuideActions = am.GuidModelActions;
			}

			//加载行为
			PreviousAction = null;
			CurrentAction = null;
			// The old actions are dropped without calling EndAction on them.
			ActionList.Clear();
			List<ECharActionList> actionList = LObjectIndex.ListCharActionByModelID(am.ID);
			foreach (ECharActionList e in actionList)
			{
				// Rows whose type has no case here are skipped by the default branch.
				switch (e.Type)
				{
					case NPCActionType.WalkTo:
						NPCWalkToAction walkAction = new NPCWalkToAction(self.gameObject);
						walkAction.ExcuteLevel = (NPCActionExcuteLevel)e.ExcuteLevel;
						walkAction.ExcuteWeight = e.ExcuteWeight;
						walkAction.ActionID = e.ID;
						// WalkTo and Talk actions are always auto; the row's IsAuto value is
						// ignored for them.
						walkAction.IsAuto = true;
						if (!string.IsNullOrEmpty(e.Paramet1))
							walkAction.MotionName = e.Paramet1;
						ActionList.Add(walkAction);
						break;
					case NPCActionType.Talk:
						NPCTalkAction talkAction = new NPCTalkAction(self.gameObject);
						talkAction.ExcuteLevel = (NPCActionExcuteLevel)e.ExcuteLevel;
						talkAction.ExcuteWeight = e.ExcuteWeight;
						talkAction.ActionID = e.ID;
						talkAction.IsAuto = true;
						if (!string.IsNullOrEmpty(e.Paramet1))
							talkAction.MotionName = e.Paramet1;
						ActionList.Add(talkAction);
						break;
					case NPCActionType.Stand:
						NPCStandAction standAction = new NPCStandAction(self.gameObject);
						standAction.MotionList.Clear();
						ActionList.Add(standAction);
						standAction.ExcuteLevel = (NPCActionExcuteLevel)e.ExcuteLevel;
						standAction.ExcuteWeight = e.ExcuteWeight;
						// Paramet1 and Paramet2 are required numbers. A missing or bad value makes
						// float.Parse throw, and ActionList is left only partly built.
						standAction.MinLastTime = float.Parse(e.Paramet1, CultureInfo.InvariantCulture);
						standAction.MaxLastTime = float.Parse(e.Paramet2, CultureInfo.InvariantCulture);
						standAction.IsAuto = e.IsAuto;
						standAction.ActionID = e.ID;
						if (!string.IsNullOrEmpty(e.Paramet3))
						{
							// Example: "Idle1|Idle2" adds two motion names.
							foreach (string s in e.Paramet3.Split('|'))
							{
								standAction.MotionList.Add(s);
							}
						}
						break;
					case NPCActionType.Work:
						NPCWorkAction workAction = new NPCWorkAction(self.gameObject);
						workAction.ActionID = e.ID;
						ActionList.Add(workAction);
						workAction.ExcuteLevel = (NPCActionExcuteLevel)e.ExcuteLevel;
						workAction.ExcuteWeight = e.ExcuteWeight;
						workAction.MinLastTime = float.Parse(e.Paramet1, CultureInfo.InvariantCulture);
						workAction.MaxLastTime = float.Parse(e.Paramet2, CultureInfo.InvariantCulture);
						workAction.IsAuto = e.IsAuto;
						if (!string.IsNullOrEmpty(e.Paramet4))
							workAction.MotionName = e.Paramet4;
						// The instance's WorkPosition wins over the table; Vector3.zero counts as
						// "not set".
						if (self.WorkPosition != Vector3.zero)
							workAction.WorkPosition = self.WorkPosition;
						else if (!string.IsNullOrEmpty(e.Paramet3))
						{
							// Expects "x*y*z"; for example "1.5*0*-2" gives (1.5, 0, -2). Fewer
							// than three parts throws.
							string[] strs = e.Paramet3.Split('*');
							workAction.WorkPosition = new Vector3(float.Parse(strs[0], CultureInfo.InvariantCulture), float.Parse(strs[1], CultureInfo.InvariantCulture), float.Parse(strs[2], CultureInfo.InvariantCulture));
						}
						break;
					case NPCActionType.WalkGuard:
						NPCWalkGuardAction walkGuardAction = new NPCWalkGuardAction(self.gameObject);
						walkGuardAction.ActionID = e.ID;
						ActionList.Add(walkGuardAction);
						walkGuardAction.ExcuteLevel = (NPCActionExcuteLevel)e.ExcuteLevel;
						walkGuardAction.ExcuteWeight = e.ExcuteWeight;
						walkGuardAction.IsAuto = e.IsAuto;
						// When the instance has its own guard points, the action shares that same
						// list. The table's points, InOrderOf and MoveType are then not applied.
						if (self.WalkGuardPointList.Count > 0)
						{
							walkGuardAction.PointList = self.WalkGuardPointList;
						}
						else
						{
							if (!string.IsNullOrEmpty(e.Paramet1))
							{
								// Example: "0*0*0|5*0*0" adds two patrol points, each written as
								// x*y*z.
								foreach (string s in e.Paramet1.Split('|'))
								{
									string[] strs = s.Split('*');
									walkGuardAction.PointList.Add(new Vector3(float.Parse(strs[0], CultureInfo.InvariantCulture), float.Parse(strs[1], CultureInfo.InvariantCulture), float.Parse(strs[2], CultureInfo.InvariantCulture)));
								}
							}
							if (!string.IsNullOrEmpty(e.Paramet2))
								walkGuardAction.InOrderOf = bool.Parse(e.Paramet2);
							if (!string.IsNullOrEmpty(e.Paramet3))
								walkGuardAction.MoveType = (MoveType)Enum.Parse(typeof(MoveType), e.Paramet3);
						}
						break;
					case NPCActionType.LayDown:
						NPCLayDownAction layDownAction = new NPCLayDownAction(self.gameObject);
						ActionList.Add(layDownAction);
						layDownAction.ActionID = e.ID;
						layDownAction.ExcuteLevel = (NPCActionExcuteLevel)e.ExcuteLevel;
						layDownAction.ExcuteWeight = e.ExcuteWeight;
						// Paramet1 to Paramet3 must all be numbers; Paramet4 is optional.
						layDownAction.LayLastTime = float.Parse(e.Paramet1, CultureInfo.InvariantCulture);
						layDownAction.LineOfSight = float.Parse(e.Paramet2, CultureInfo.InvariantCulture);
						layDownAction.ActionIdleLastTime = float.Parse(e.Paramet3, CultureInfo.InvariantCulture);
						layDownAction.IsAuto = e.IsAuto;
						if (!string.IsNullOrEmpty(e.Paramet4))
							layDownAction.MotionName = e.Paramet4;
						break;
					case NPCActionType.SitDown:
						NPCSitDownAction sitDownAction = new NPCSitDownAction(self.gameObject);
						ActionList.Add(sitDownAction);
						sitDownAction.ActionID = e.ID;
						sitDownAction.ExcuteLevel = (NPCActionExcuteLevel)e.ExcuteLevel;
						sitDownAction.ExcuteWeight = e.ExcuteWeight;
						sitDownAction.SiteLastTime = float.Parse(e.Paramet1, CultureInfo.InvariantCulture);
						sitDownAction.LineOfSight = float.Parse(e.Paramet2, CultureInfo.InvariantCulture);
						sitDownAction.ActionIdleLastTime = float.Parse(e.Paramet3, CultureInfo.InvariantCulture);
						sitDownAction.IsAuto = e.IsAuto;
						if(!string.IsNullOrEmpty(e.Paramet4))
							sitDownAction.MotionName = e.Paramet4;
						break;
					case NPCActionType.Follow:
						NPCFollowAction followAction = new NPCFollowAction(self.gameObject);
						ActionList.Add(followAction);
						followAction.ActionID = e.ID;
						followAction.ExcuteLevel = (NPCActionExcuteLevel)e.ExcuteLevel;
						followAction.ExcuteWeight = e.ExcuteWeight;
						followAction.FollowTargetName = e.Paramet1;
						followAction.FollowDistance = float.Parse(e.Paramet2, CultureInfo.InvariantCulture);
						followAction.FightFollowRange = float.Parse(e.Paramet3, CultureInfo.InvariantCulture);
						followAction.IsAuto = e.IsAuto;
						break;
					case NPCActionType.Fight:
						NPCFightAction fightAction = new NPCFightAction(self.gameObject);
						// ExcuteLevel and ExcuteWeight are not set for Fight, so they keep their
						// defaults (weight 1).
						ActionList.Add(fightAction);
						if (!string.IsNullOrEmpty(e.Paramet1))
							fightAction.FightBeforeRunTo = (Vector3)OneParamet.GetParametValue(e.Paramet1, "vector3", Vector3.zero);
						if (!string.IsNullOrEmpty(e.Paramet2))
							fightAction.CallDistance = int.Parse(e.Paramet2);
						fightAction.IsAuto = e.IsAuto;
						fightAction.ActionID = e.ID;
						// Paramet3 must be an int even when the override below replaces it, or
						// int.Parse throws.
						int fightActionID = int.Parse(e.Paramet3);
						// A positive fight-model ID on the controller takes the place of the
						// table's ID.
						if (self.CurrentFightActionID > 0)
						{
							fightActionID = self.CurrentFightActionID;
						}
						FightActionModel = LBase.Get<ECharFightActionModel>(fightActionID);
						if (FightActionModel == null)
						{
							Debug.Log("没找到角色" + self.gameObject.name + "的战斗行为" + fightActionID + "，请检查是否已修改名字");
							// The fight action stays in the list, but it has no distances, steps
							// or skills.
							break;
						}
						// A nonzero value on the instance overrides the model's value; 0 means
						// "use the model".
						if(self.WarnDistance != 0)
							fightAction.WarnDistance = self.WarnDistance;
						else
							fightAction.WarnDistance = FightActionModel.WarnDistance;
						
						if(self.ChaseDistanceLimit != 0)
							fightAction.ChaseDistanceLimit = self.ChaseDistanceLimit;
						else
							fightAction.ChaseDistanceLimit = FightActionModel.ChaseDistanceLimit;
						FightActionStepList = LObjectIndex.ListCharFightActionStepByModelID(FightActionModel.ID);
						int curHp = self.GetComponent<CharInstanceModel>().RoleStatus.CurHP;
						int limitHp = self.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.LifeLimit;

						// The HP bounds are scaled by LifeLimit, and the first step in list order
						// whose inclusive range fits wins. If MinHP were 0.5 and MaxHP 1 with a
						// LifeLimit of 1000, any HP from 500 to 1000 would match.
						ECharFightActionStep cfas = FightActionStepList.FirstOrDefault(c => curHp >= c.MinHP * limitHp && curHp <= c.MaxHP * limitHp);
						if (cfas == null)
						{
							Debug.Log("没找到角色" + self.gameObject.name + "的战斗行为，因为血量阶段不匹配！");
							break;
						}
						CurrentFightStepID = cfas.ID;
						// Parses the step's skill string into commands, with an empty list as the
						// fallback.
						fightAction.SkillList = (List<NPCSkillCommands>)OneParamet.GetParametValue(cfas.SkillList, "list<skill>", new List<NPCSkillCommands>());
						fightAction.FightBeforeMotion = cfas.BeforeFightMotion;
						fightAction.IsSelectedSkillByDistance = cfas.IsSelectedSkillByDistance;
						break;
					case NPCActionType.CustomAction1:
					case NPCActionType.CustomAction2:
					case NPCActionType.CustomAction3:
					case NPCActionType.CustomAction4:
					case NPCActionType.CustomAction5:
						// All five custom types share this class. The row's Type is copied so each
						// action keeps its own enum value.
						NPCCustomAction customAction = new NPCCustomAction(self.gameObject);
						ActionList.Add(customAction);
						customAction.ActionID = e.ID;
						customAction.ExcuteLevel = (NPCActionExcuteLevel)e.ExcuteLevel;
						customAction.Type = e.Type;
						customAction.ExcuteWeight = e.ExcuteWeight;
						customAction.MinLastTime = float.Parse(e.Paramet1, CultureInfo.InvariantCulture);
						customAction.MaxLastTime = float.Parse(e.Paramet2, CultureInfo.InvariantCulture);
						customAction.ActionName = e.Paramet3;
						customAction.IsAuto = e.IsAuto;
						break;
					case NPCActionType.Custom3Action1:
					case NPCActionType.Custom3Action2:
					case NPCActionType.Custom3Action3:
					case NPCActionType.Custom3Action4:
					case NPCActionType.Custom3Action5:
						NPCCustom3Action custom3Action = new NPCCustom3Action(self.gameObject);
						ActionList.Add(custom3Action);
						custom3Action.ActionID = e.ID;
						custom3Action.ExcuteLevel = (NPCActionExcuteLevel)e.ExcuteLevel;
						custom3Action.Type = e.Type;
						custom3Action.ExcuteWeight = e.ExcuteWeight;
						custom3Action.MinLastTime = float.Parse(e.Paramet1, CultureInfo.InvariantCulture);
						custom3Action.MaxLastTime = float.Parse(e.Paramet2, CultureInfo.InvariantCulture);
						if (!string.IsNullOrEmpty(e.Paramet3))
							custom3Action.MotionName = e.Paramet3;
						custom3Action.IsAuto = e.IsAuto;
						break;
					default:
						break;
				}
			}

			// Adds a default Talk and WalkTo action when the model has none, so SetTalk and
			// SetWalkTo find a target after any load that gets this far. These defaults keep
			// ActionID 0.
			if (!ActionList.Any(c=>c.Type == NPCActionType.Talk))
			{
				NPCTalkAction talkAction = new NPCTalkAction(self.gameObject);
				talkAction.IsAuto = true;
				ActionList.Add(talkAction);
			}
			if (!ActionList.Any(c => c.Type == NPCActionType.WalkTo))
			{
				NPCWalkToAction walkAction = new NPCWalkToAction(self.gameObject);
				walkAction.IsAuto = true;
				ActionList.Add(walkAction);
			}
		}

		public void LookAtPlayer()
		{
			// Takes the player's position at the time of the call; it does not follow the player
			// afterwards.
			CurrentLookAt = LPlayerStatus.GetCurrentPlayer().transform.position;
		}

		/// <summary>
		/// Lets the first Fight action run its next AI command; does nothing when there is none.
		/// </summary>
		public void DoAiNextCommand()
		{
			NPCFightAction fightAction = (NPCFightAction)ActionList.FirstOrDefault(c => c.Type == NPCActionType.Fight);
			if (fightAction == null)
				return;
			fightAction.DoAiNextCommand();
		}
	}
}
