/*
 * Base class for NPC behaviours. It holds an action's ID, owner, type, state, priority and
 * remaining time. Subclasses override Init, UpdateAction, CanAction and Action. The base Action
 * counts down CurrentLastTime and calls EnterAction once per run; EnterAction starts an event
 * timeline when events exist for ActionID. EndAction removes that timeline and resets the entry
 * flag, so the next run enters again. When a story action is active, EndAction can also hand the
 * character back to its player controller. MoveTo and IsMoveTo are shared helpers for walking and
 * checking arrival.
 */
using System.Linq;
using Assets.Scripts.Model.Entity;
using DG.Tweening;
using Lemon;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
	/// <summary>
	/// NPC的行为
	/// </summary>
	public class NPCAction
	{
		/// <summary>
		/// 行为ID
		/// </summary>
		public int ActionID;
		/// <summary>
		/// 自己
		/// </summary>
		public GameObject Self;

		/// <summary>
		/// Calls GetComponent on every access; nothing is cached.
		/// </summary>
		public AIContorller SelfAICtr
		{
			get{ return Self.GetComponent<AIContorller>(); }
		}

		public IMNPC SelfAICtrNPCData
		{
			get
			{
				// Returns the controller's own IMNPC, so changes made through it show up on that
				// controller.
				return Self.GetComponent<AIContorller>().imNPC;
			}
		}

		/// <summary>
		/// 行为类型
		/// </summary>
		public NPCActionType Type;
		/// <summary>
		/// 行为状态
		/// </summary>
		public NPCActionState State;

		/// <summary>
		/// aaction执行的优先级权重
		/// </summary>
		public int ExcuteWeight = 1;
		/// <summary>
		/// action执行优先级权值
		/// </summary>
		public NPCActionExcuteLevel ExcuteLevel;
		/// <summary>
		/// 当前剩余时间
		/// </summary>
		public float CurrentLastTime;

		/// <summary>
		/// 是否为自动
		/// </summary>
		public bool IsAuto;

		/// <summary>
		/// Set by Action and cleared only by EndAction; BreakAction leaves it set.
		/// </summary>
		private bool IsEnterAction;

		private ActionTimeLine TimeLine;

		public string MotionName;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="self"></param>
		public NPCAction(GameObject self)
		{
			Self = self;
		}
		public string MotionNameBegin
		{
			// Example: a MotionName of "Sit" gives "SitBegin".
			get { return MotionName + "Begin"; }
		}
		public string MotionNameEnd
		{
			get { return MotionName + "End"; }
		}


		/// <summary>
		/// 初始化
		/// </summary>
		public virtual void Init()
		{
			State = NPCActionState.Run;
			CharCtr selfCharCtr = GetCharCtr();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public virtual void UpdateAction()
		{ 
		}

		/// <summary>
		/// 是否可以做行为
		/// </summary>
		/// <returns>true可以，false不可以</returns>
		public virtual bool CanAction()
		{
			// The base never allows the action; subclasses return true when they can run.
			return false;
		}

		/// <summary>
		/// 行为
		/// </summary>
		public virtual void Action(IMNPC npcModel)
		{
			// Subtracts the frame's time, so it counts down correctly only when called once per
			// frame. It can go below zero.
			CurrentLastTime -= Time.deltaTime;
			if (!IsEnterAction)
			{
				EnterAction();
				IsEnterAction = true;
			}
		}

		/// <summary>
		/// 打断行为
		/// </summary>
		public virtual void BreakAction()
		{
			State = NPCActionState.Break;
		}

		/// <summary>
		/// 结束行为
		/// </summary>
		public virtual void EndAction()
		{
			State = NPCActionState.End;
			if (!string.IsNullOrEmpty(SelfAICtr.StoryActionID))
			{
				// Gives control back to the player only when a PlayerController exists and the AI
				// is not meant to keep control. Object.Destroy waits until the end of the frame,
				// so SelfAICtr still works in the lines after it.
				if (Self.GetComponent<PlayerController>() != null&&!SelfAICtr.AfterHandIsAIControl)
				{
					Self.GetComponent<PlayerController>().enabled = true;
					Object.Destroy(Self.GetComponent<AIContorller>());
					Self.GetComponent<CharCtr>().IsStatic = false;
					Self.GetComponent<CharCtr>().RecoverInitMovePower();
					Self.GetComponent<CharCtr>().GetCharStateParams().SetMoving(MoveType.None);
					Self.GetComponent<CharSkillCtr>().OnSkillEnds(null,false,false);
					Self.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
					SelfAICtr.PlayMotion(NPCAnimatorState.Unknown);
					Self.GetComponent<CharCtr>().ChangeToSelfController(true);
					Self.GetComponent<Animator>().speed = 1f;
					Self.GetComponent<CharCtr>().CancelIgnoreCharCollider();
				}
				// Cleared before the callback runs. The callback is then set to null, so it fires
				// only once.
				SelfAICtr.StoryActionID = null;
				if (SelfAICtr.OnComplatedEvent != null)
				{
					SelfAICtr.OnComplatedEvent.Invoke();
					SelfAICtr.OnComplatedEvent = null;
				}
			}
			ExitAction();
			IsEnterAction = false;
		}

		/// <summary>
		/// 走动
		/// </summary>
		/// <param name="targetPosition">目标位置</param>
		/// <param name="moveType">移动方式</param>
		public void MoveTo(Vector3 targetPosition, MoveType moveType)
		{
			// Skips the whole request when the character was frozen or stopped last frame, so the
			// look target and move type stay as they were.
			if(Self.GetComponent<CharCtr>().GetCharStateParams().bLastFreamFrozen || Self.GetComponent<CharCtr>().GetCharStateParams().bLastFreamStop)
				return;
			SelfAICtrNPCData.CurrentLookAt = targetPosition;
			SelfAICtrNPCData.MoveType = moveType;
			if (SelfAICtrNPCData.MoveType == MoveType.Run)
			{
				SelfAICtr.ForcePlayMotion(NPCAnimatorState.NPCRun.ToString(),
					NPCAnimatorState.NPCRun);
			}
			else
			{
				// Walking uses the WalkTo action's own motion name, if there is one, with the
				// NPCWalk state.
				var action = SelfAICtrNPCData.ActionList.FirstOrDefault(c => c.Type == NPCActionType.WalkTo);
				if (action != null)
				{
					SelfAICtr.ForcePlayMotion(action.MotionName, NPCAnimatorState.NPCWalk);
				}
				else
					SelfAICtr.ForcePlayMotion(NPCAnimatorState.NPCWalk.ToString(),
						NPCAnimatorState.NPCWalk);
			}

		}

		/// <summary>
		/// 是否到达
		/// </summary>
		/// <param name="targetPosition">目标位置</param>
		public bool IsMoveTo(Vector3 targetPosition)
		{
			CharCtr selfCharCtr = GetCharCtr();

			float distance = Vector3.Distance(targetPosition, Self.transform.position);
			// Counts as arrived within 0.3 units; a target 0.25 away returns true.
			if (distance < 0.3f)
			{
				// Snaps the z coordinate only when the target's z is exactly 0.
				if (targetPosition.z == 0)
				{
					Self.gameObject.transform.position = new Vector3(Self.gameObject.transform.position.x, Self.gameObject.transform.position.y, targetPosition.z);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// 获取自己的CharCtr
		/// </summary>
		/// <returns></returns>
		public CharCtr GetCharCtr()
		{
			CharCtr selfCharCtr = Self.GetComponent<CharCtr>();
			if (selfCharCtr == null)
			{
				Debug.Log("Can not find CharCtr in GameObject:" + Self.name);
			}
			return selfCharCtr;
		}

		/// <summary>
		/// 进入行为
		/// </summary>
		public void EnterAction()
		{
			// Looks through every EActionEvent each time the action is entered.
			int count = LBase.ListAllObject<EActionEvent>()
				.Count(c => c.OwnerID == ActionID);
			if (count > 0)
			{
				GameObject obj = new GameObject();
				obj.name = "StoryObj";
				TimeLine = obj.AddComponent<ActionTimeLine>();
				// Hosts the timeline on a new object named "StoryObj" with no time limit;
				// ExitAction destroys it.
				TimeLine.SetAction(ActionID, float.MaxValue);
			}
		}

		/// <summary>
		/// 退出行为
		/// </summary>
		public void ExitAction()
		{
			if (TimeLine != null)
			{
				Object.DestroyObject(TimeLine.gameObject);
			}
		}
	}
}
