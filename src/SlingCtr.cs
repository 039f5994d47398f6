/*
 * Drives a hook that reaches toward a target, holds it, and drags it back toward the caster, using
 * a state machine stepped from LateUpdate. Init must run first, because LateUpdate reads BindObj
 * each frame and passes Target into CastSling. In Out, the object moves from the bind point to the
 * midpoint toward the target while its Z scale stretches. On arrival it switches to Catch and
 * flags the target, and in non-friendly use it also changes HP and interrupts the target. After
 * CatchUseTime, Back force-moves the target and disables its controllers. When the hook returns,
 * Back restores control, heals the caster in friendly use, and destroys the hook.
 */
using System.Linq;
using Assets.Scripts.Model.Logic;
using UnityEngine;

public enum SlingState
{
	Unknown,
	Out,
	Catch,
	Back
}

public class SlingCtr : MonoBehaviour
{
	public SlingState State;
	public float OutUseTime = 0.5f;			//单位秒
	public float CatchUseTime = 0.2f;
	public float BackUseTime = 0.3f;
	/// <summary>
	/// Used only to lengthen the interruption beyond the catch and back phases.
	/// </summary>
	public float AfterBackDiableTime = 0.5f;
	public float BackDragCharTime = 0.2f;	//用于人物位移 拖拽的时间；
	/// <summary>
	/// The x component is added or subtracted depending on the target's facing, and the y component
	/// is always added to the vertical pull.
	/// </summary>
	public Vector3 BackDragRelativeP = new Vector3(-1, 0, 0);//用于人物位移时拖拽偏向的位置；

	private float CurrentTime;
	private Vector3 StartPosition;
	private float StartScaleZ = 0.3f;

	/// <summary>
	/// This default is replaced by the value passed to Init.
	/// </summary>
	private int ChangeHP = -50;
	private int Resistibility;
	private GameObject Target;
	private GameObject SkillCaster;
	private Transform BindObj;
	private int SkillID;
	private bool IsFriendly;
	/// <summary>
	/// A value in (0, 1] heals this fraction of the caster's LifeLimit, for example 0.1 × 1000 =
	/// 100. Any other value is used as a flat HP amount, for example 30 heals 30.
	/// </summary>
	private float RecoverPercent = 0.1f;

	/// <summary>
	/// CatchUseTime is always taken from BackDelayTime, while per, OutTime and backTime replace
	/// their defaults only when they are positive.
	/// </summary>
	public void Init(GameObject skillCaster,GameObject target, int resistibility, int changeHP, Transform bindObj, float BackDelayTime, int skillID, bool isFriendly,float per, float OutTime, float backTime)
	{
		SkillCaster = skillCaster;
		Target = target;
		Resistibility = resistibility;
		ChangeHP = changeHP;
		State = SlingState.Out;
		BindObj = bindObj;
		gameObject.transform.position = bindObj.position;
		SkillID = skillID;
		CatchUseTime = BackDelayTime;
		IsFriendly = isFriendly;

		if (per > 0) {
			RecoverPercent = per;
		}
		if (OutTime > 0) {
			OutUseTime = OutTime;
		}
		if (backTime > 0) {
			BackUseTime = backTime;
		}
	}

	// Use this for initialization
	void Start()
	{
		StartPosition = transform.position;
		StartScaleZ = transform.localScale.z;

	}

	// Update is called once per frame
	void Update()
	{
		if (LGame.IsStop)
			return;
	}

	void LateUpdate()
	{
		if (LGame.IsStop)
			return;

		// Refreshed every frame, so the hook stays anchored to the moving bind point.
		StartPosition = BindObj.position;
		CastSling(Target);
	}


	public void CastSling(GameObject target)
	{
		// A destroyed or missing target ends the hook immediately from any state.
		if (target == null) {
			CurrentTime = 0;
			State = SlingState.Unknown;
			DestroyObject(gameObject);
			return;
		}

		if (State == SlingState.Unknown) {
			return;
		}
		
		Vector3 targetPos = target.transform.position;
		CapsuleCollider col = target.GetComponent<CapsuleCollider>();
		if (col != null) {
			// Aims at half the capsule height, for example a height of 2 raises the aim point by
			// 1.
			targetPos += new Vector3(0, col.height / 2, 0);
		}
		transform.LookAt(targetPos);
		Vector3 midPoint = Vector3.Lerp(StartPosition, targetPos, 0.5f);
		float dis = Vector3.Distance(StartPosition, targetPos);

		if (State == SlingState.Out) {
			// CurrentTime is zero only on the first Out frame, so the child animations start just
			// once.
			if (CurrentTime == 0) {
				Animation[] anims = GetComponentsInChildren<Animation>();
				foreach (var anim in anims) {
					anim.Play();
				}
			}
			CurrentTime += Time.deltaTime;
			// Lerp clamps t to 1, so once OutUseTime has elapsed the position equals midPoint and
			// the check below succeeds. The Z scale is twice the distance travelled, so at the
			// midpoint it matches the full distance from start to target.
			transform.position = Vector3.Lerp(StartPosition, midPoint, CurrentTime / OutUseTime);
			float scaleZ = Vector3.Distance(transform.position, StartPosition) * 2;
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, scaleZ);
			if (transform.position == midPoint) {
				CurrentTime = 0;
				State = SlingState.Catch;
				Target.GetComponent<CharCtr>().GetCharStateParams().m_IsSlingCatch = true;
				// Collisions are ignored for the whole catch and drag time, for example 0.2 + 0.3
				// = 0.5 s with the defaults.
				Target.GetComponent<CharCtr>().IgnoreCharCollider(CatchUseTime + BackUseTime);
				if (!IsFriendly) {
					SkillEventsAct.HPChange(SkillCaster, Target, true, ChangeHP, 0, SkillID, 1, "Blade");
					// With the defaults, the interruption lasts 0.2 + 0.3 + 0.5 = 1.0 s.
					SkillEventsAct.Interuption(SkillCaster, Target, Resistibility, CatchUseTime + BackUseTime + AfterBackDiableTime);
				}
			}
		}
		else if (State == SlingState.Catch) {
			CurrentTime += Time.deltaTime;
			if (CurrentTime >= CatchUseTime) {
				CurrentTime = 0;
				State = SlingState.Back;
			}
		}
		else if (State == SlingState.Back) {
			CharCtr targetCtr = Target.GetComponent<CharCtr>();
			if (CurrentTime == 0) {
				// The drag vector is computed once, on the first Back frame. For example, with the
				// caster at x 0, the target at x 5 and an offset x of -1: facing forward gives -5
				// + (-1) = -6, otherwise -(-5 - (-1)) = 4.
				float slideVectorX = SkillCaster.transform.position.x - Target.transform.position.x;

				float slideVectorY = SkillCaster.transform.position.y - Target.transform.position.y;
				slideVectorY += BackDragRelativeP.y;

				if (!targetCtr.GetCharStateParams().IsCharForword) {
					slideVectorX -= BackDragRelativeP.x;
					slideVectorX = -slideVectorX;
				}
				else {
					slideVectorX += BackDragRelativeP.x;
				}
				targetCtr.IsStatic = false;
				// The X and Y pulls are separate force moves, each lasting BackUseTime.
				targetCtr.SetForceMove(slideVectorX, 0, BackUseTime, false, CharForceMoveType.X, true);
				targetCtr.SetForceMove(slideVectorY, 0, BackUseTime, false, CharForceMoveType.Y, true);
				if (Target.GetComponent<AIContorller>() != null) {
					Target.GetComponent<AIContorller>().enabled = false;
				}

				if (Target.GetComponent<PlayerController>() != null) {
					Target.GetComponent<PlayerController>().enabled = false;
				}
			}
			CurrentTime += Time.deltaTime;
			Vector3 preferPos = transform.position;
			// The hook retracts from midPoint back to the anchor, and the clamped Lerp lands
			// exactly on StartPosition after BackUseTime.
			transform.position = Vector3.Lerp(midPoint, StartPosition, CurrentTime / BackUseTime);
			float scaleZ = Vector3.Distance(transform.position, StartPosition) * 2;
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, scaleZ);
			//扯到可以停止释放者位置 并取消拉扯；
			if (Mathf.Abs( transform.position.x- Target.transform.position.x) <= 0.5f) {
				targetCtr.CancelForceMove(true, true);
			}
			// This is the final step: it ends the state machine and undoes everything the Back
			// phase changed on the target.
			if (transform.position == StartPosition) {
				CurrentTime = 0;
				State = SlingState.Unknown;
				if (IsFriendly) {
					CharInstanceModel skillCasterCharIns = SkillCaster.GetComponent<CharInstanceModel>();
					if (skillCasterCharIns != null) {
						// CharDead is called with the caster only in friendly mode, and only when
						// the caster has a CharInstanceModel.
						targetCtr.CharDead(SkillCaster);
						int currenthp = 0;
						if (RecoverPercent > 0 && RecoverPercent <= 1) {
							currenthp = (int)(skillCasterCharIns.RoleStatus.FightAttribute.LifeLimit * RecoverPercent);
						}
						else {
							currenthp = (int)RecoverPercent;
						}
						skillCasterCharIns.RoleStatus.CurHP += currenthp;
						// Healing never raises HP above LifeLimit.
						skillCasterCharIns.RoleStatus.CurHP = Mathf.Min(skillCasterCharIns.RoleStatus.CurHP, skillCasterCharIns.RoleStatus.FightAttribute.LifeLimit);
						SkillEventsAct.HpFace(3, SkillCaster.transform.position, currenthp);
					}
				}

				// This re-enables the controllers that were disabled on the first Back frame.
				if (Target.GetComponent<AIContorller>() != null) {
					Target.GetComponent<AIContorller>().enabled = true;
				}

				if (Target.GetComponent<PlayerController>() != null) {
					Target.GetComponent<PlayerController>().enabled = true;
				}

				//取消拉扯；
				targetCtr.CancelForceMove(true, true);
				// The caught flag is cleared before the hook is destroyed, so the target's CharCtr
				// sees the catch as over.
				Target.GetComponent<CharCtr>().GetCharStateParams().m_IsSlingCatch = false;
				DestroyObject(gameObject);
			}
		}
	}
}
