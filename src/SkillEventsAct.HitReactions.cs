/*
 * Static hit-reaction helpers that turn combat results into on-screen and gameplay effects:
 * floating damage numbers spawned under the UI Root, per-enemy health and tolerance bars,
 * per-enemy combo counters, energy changes, camera shake, time-scale requests and three stagger
 * reactions. Interuption, Knockback and Knockdown share one pattern: read the receiver's CharCtr,
 * CharSkillCtr, Animator and CharInstanceModel, stop on missing components or blocking states, and
 * compare the receiver's Tolerance against the hit's force plus the launcher's Sunder. If the hit
 * lands, they end the current skill, pick an animation from the current state, disable the
 * receiver and grant invincibility. Knockdown hands air units to Knockback, and both hand
 * receivers flagged m_IsIngoreBackAndDown to Interuption. The bar and counter helpers find their
 * objects by names built from the enemy, so repeated hits refresh one object.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using UnityEngine;

public partial class SkillEventsAct
{
    /// <summary>
    /// Shows a floating number for a nonzero HP change at a world position. i picks the pooled
    /// prefab (1 DamageTextWhite, 2 DamageText, 3 DamageTextGreen), and isPlayer changes the tint
    /// for kinds 1 and 2.
    /// </summary>
    public static void HpFace(int i, Vector3 position, int HpNumber, bool isPlayer = false)
    {
		// A zero change draws nothing, so callers can pass any result without filtering it first.
		if (HpNumber == 0)
		{
			return;
		}

		// Without a UI Root in the scene there is no parent for the label, so the call does
		// nothing.
		GameObject go = GameObject.Find("UI Root");
		if (go == null)
		{
			return;
		}
		Transform transform = go.transform;
		GameObject damageText = null;
		if (i == 1)
		{
			damageText = (ObjectPoolManager.Instance.SpawnObject("DamageTextWhite", go.transform));
			// For kind 1, a hit on the player gets the same fixed tint that kind 2 uses for the
			// player, and any other target stays white. Both gradient ends are set to the same
			// colour, so the label has one flat colour.
			if (isPlayer)
			{
				damageText.GetComponent<UILabel>().gradientBottom = new Color(1f, 0.1019608f, 0f, 1f);
				damageText.GetComponent<UILabel>().gradientTop = new Color(1f, 0.1019608f, 0f, 1f);
			}
			else
			{
				damageText.GetComponent<UILabel>().gradientBottom = Color.white;
				damageText.GetComponent<UILabel>().gradientTop = Color.white;
			}
		}
		else if (i == 2)
		{
			damageText = (ObjectPoolManager.Instance.SpawnObject("DamageText", go.transform));
			// Kind 2 reverses the test: a non-player target gets its own tint, and the player gets
			// the tint shared with kind 1.
			if (!isPlayer)
			{
				damageText.GetComponent<UILabel>().gradientBottom = new Color(1f, 0.7215686f, 0.3372549f, 1f);
				damageText.GetComponent<UILabel>().gradientTop = new Color(1f, 0.7215686f, 0.3372549f, 1f);
			}
			else
			{
				damageText.GetComponent<UILabel>().gradientBottom = new Color(1f, 0.1019608f, 0f, 1f);
				damageText.GetComponent<UILabel>().gradientTop = new Color(1f, 0.1019608f, 0f, 1f);
			}
		}
		else if (i == 3)
		{
			// Kind 3 sets no gradient, so it keeps whatever colours the green prefab already has.
			damageText = ObjectPoolManager.Instance.SpawnObject("DamageTextGreen", go.transform);
		}
		// A DamageTextCtr is added on each call. It receives the world start point and an offset
		// of 0.6 units upward.
		DamageTextCtr obj = damageText.AddComponent<DamageTextCtr>();
		obj.m_Startpos = position;
		obj.m_Offset = new Vector3(0f, 0.6f, 0f);
		damageText.GetComponent<UILabel>().text = HpNumber.ToString();
		// The label is reparented with world position kept, then forced to unit scale and zero
		// local position. Apart from the values given to DamageTextCtr, nothing here places it at
		// the hit point.
		damageText.transform.SetParent(transform, true);
		damageText.transform.localScale = new Vector3(1f, 1f, 1f);
		damageText.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Variant of HpFace with no player tint: kinds 1 and 2 always get the non-player colours. The
	/// offset is zero, so the number starts exactly at pos.
	/// </summary>
	public static void HpFaceOnPosition(int i, Vector3 pos, int HpNumber)
	{
		if (HpNumber == 0)
		{
			return;
		}
		Transform transform = GameObject.Find("UI Root").transform;
        GameObject damageText = null;
		if (i == 1)
        {
			damageText = (ObjectPoolManager.Instance.SpawnObject("DamageTextWhite", transform));
			damageText.GetComponent<UILabel>().gradientBottom = Color.white;
			damageText.GetComponent<UILabel>().gradientTop = Color.white;
		}
		else if (i == 2)
		{
			damageText = (ObjectPoolManager.Instance.SpawnObject("DamageText", transform));
			damageText.GetComponent<UILabel>().gradientBottom = new Color(1f, 0.7215686f, 0.3372549f, 1f);
			damageText.GetComponent<UILabel>().gradientTop = new Color(1f, 0.7215686f, 0.3372549f, 1f);
		}
		else if (i == 3)
		{
			damageText = ObjectPoolManager.Instance.SpawnObject("DamageTextGreen", transform);
		}
		DamageTextCtr obj = damageText.AddComponent<DamageTextCtr>();
        // m_Startpos is set only when the first child of UI Root's first child has a Camera.
        // Otherwise the controller keeps whatever start position it already had.
        if (transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Camera>() != null)
		{
			obj.m_Startpos = pos;
		} 
		obj.m_Offset = new Vector3(0f, 0f, 0f);
		damageText.GetComponent<UILabel>().text = HpNumber.ToString();
		damageText.transform.SetParent(transform, true);
		damageText.transform.localScale = new Vector3(1f, 1f, 1f);
		damageText.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Creates or refreshes a floating health bar for an AI enemy that is not a boss, or for a boss
	/// whose AIContorller has ShowBossBloodVolume off. Objects without an AIContorller get no bar.
	/// </summary>
	public static void EnemyHpUi(float now, float max, string name, GameObject Enemy)
	{
		if (Enemy.GetComponent<AIContorller>() != null)
		{
			// The condition reduces to: not a boss, or a boss with ShowBossBloodVolume false.
			if (Enemy.GetComponent<CharCtr>().roleEntity.Type != CharType.Boss || (Enemy.GetComponent<CharCtr>().roleEntity.Type == CharType.Boss && !Enemy.GetComponent<AIContorller>().ShowBossBloodVolume))
			{
				// The bar is looked up by the name EnenyHPObj_ plus the given name, so each name
				// maps to exactly one bar. Two enemies passing the same name share a bar.
				GameObject hpBar = GameObject.Find("EnenyHPObj_" + name);
				if (hpBar == null)
				{
					hpBar = Object.Instantiate(RENNETIXResource.Load("Prefabs/UI/EnemyHPUI_ToleranceDestory")) as GameObject;
					hpBar.name = "EnenyHPObj_" + name;
					hpBar.AddComponent<EnemyHPUICtr>();
					hpBar.GetComponent<EnemyHPUICtr>().Enemy = Enemy;
					hpBar.GetComponent<EnemyHPUICtr>().useTime = 0f;
					hpBar.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				}
				// useTime is set to zero on every call, not only when the bar is created.
				hpBar.GetComponent<EnemyHPUICtr>().useTime = 0f;
				// The fill is the plain ratio now / max, with no clamping. For example, 300 of
				// 1200 HP gives 0.25.
				hpBar.transform.GetChild(0).GetChild(0).GetComponent<UISprite>().fillAmount = now / max;
				// The second child group shows one pip for each started 100 points of Tolerance,
				// up to four: 0 shows none, 1..100 one, 101..200 two, 201..300 three, and above
				// 300 all four. For example, 250 lights children 0, 1 and 2. A negative tolerance
				// matches no branch and leaves the pips as they were.
				int tolerance = Enemy.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Tolerance;
				if (tolerance == 0)
				{
					hpBar.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
					hpBar.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
					hpBar.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
					hpBar.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
				}
				else if (tolerance > 0 && tolerance <= 100)
				{
					hpBar.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
					hpBar.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
					hpBar.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
					hpBar.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
				}
				else if (tolerance > 100 && tolerance <= 200)
				{
					hpBar.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
					hpBar.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
					hpBar.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
					hpBar.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
				}
				else if (tolerance > 200 && tolerance <= 300)
				{
					hpBar.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
					hpBar.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
					hpBar.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
					hpBar.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
				}
				else if (tolerance > 300)
				{
					hpBar.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
					hpBar.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
					hpBar.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
					hpBar.transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Shows or refreshes the combo count above an enemy. A null enemy or a zero count does
	/// nothing.
	/// </summary>
	public static void ComboPoints(int Num, GameObject Enemy, float time)
	{
		if (Enemy == null)
		{
			return;
		}
		if (Num == 0)
		{
			return;
		}
		// The counter is looked up by ComboPointsObj followed directly by the enemy's name, with
		// no separator.
		GameObject comboCounter = GameObject.Find("ComboPointsObj" + Enemy.name);
		if (comboCounter == null)
		{
			comboCounter = Object.Instantiate(RENNETIXResource.Load("Prefabs/UI/ComboPoints")) as GameObject;
			comboCounter.name = "ComboPointsObj" + Enemy.name;
			comboCounter.AddComponent<ComboPointCtr>();
			comboCounter.GetComponent<ComboPointCtr>().Enemy = Enemy;
			comboCounter.GetComponent<ComboPointCtr>().useTime = 0f;
			// TweenScale is also enabled on every call below, so new and reused counters both
			// replay the scale animation.
			comboCounter.GetComponent<TweenScale>().enabled = true;
		}
		comboCounter.GetComponent<ComboPointCtr>().useTime = 0f;
		// Each hit sets useTime to zero and replaces LimitTime with the latest time argument.
		comboCounter.GetComponent<ComboPointCtr>().LimitTime = time;
		// The number is wrapped in [i] and [/i], NGUI's inline italic markup for UILabel text.
		comboCounter.transform.GetChild(1).GetComponent<UILabel>().text = "[i]" + Num.ToString() + "[/i]";
		// ResetToBeginning runs before enabling, so the tween restarts from its start values on
		// rapid hits instead of continuing from partway through.
		comboCounter.GetComponent<TweenScale>().ResetToBeginning();
		comboCounter.GetComponent<TweenScale>().enabled = true;
	}

	/// <summary>
	/// Adds Change to the receiver's CurMP and clamps the result to 0..EnergyLimit; a negative
	/// Change drains energy. A null launcher skips its layer check, but either object outside the
	/// Character layer cancels the change.
	/// </summary>
	public static void EnergyChange(GameObject Launcher, GameObject Receiver, int Change)
	{
		if (Launcher != null && Launcher.layer != (int)ModelLayer.Character)
		{
			return;
		}
		if (Receiver != null && Receiver.layer != (int)ModelLayer.Character)
		{
			return;
		} 
		CharInstanceModel reciverStatus = Receiver.GetComponent<CharInstanceModel>();
		if (reciverStatus != null)
		{
			reciverStatus.RoleStatus.CurMP += Change;
			// The upper bound is applied before the lower one. With EnergyLimit 100, CurMP 90 and
			// Change 25, the sum 115 becomes 100. With CurMP 10 and Change -25, the -15 becomes 0.
			reciverStatus.RoleStatus.CurMP = Mathf.Min((float)reciverStatus.RoleStatus.CurMP, reciverStatus.RoleStatus.FightAttribute.EnergyLimit);
			reciverStatus.RoleStatus.CurMP = Mathf.Max((float)reciverStatus.RoleStatus.CurMP, 0);
		}
	}

	/// <summary>
	/// Passes the shake parameters to the GamePlayCameraCtr on the object tagged MainCamera. If
	/// that object lacks the component, only a log line is written.
	/// </summary>
	public static void ScreenShake(float ShakeLastTime, float ShakeRange, float OffsetY = 0f, float decay = 0.5f)
    {
        GamePlayCameraCtr cameraCtr = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GamePlayCameraCtr>();
		if (cameraCtr == null)
        {
			Debug.Log("MainCamera does not have a CameraCtr Component!");
			return;
        }
		cameraCtr.SetCameraShake(ShakeLastTime, ShakeRange, OffsetY, decay);
	}

	/// <summary>
	/// Requests a time-scale change through the shared battle controller. If the current player has
	/// a TimeStop status, the request is dropped entirely.
	/// </summary>
	public static void TimeChange(float ChangeScale, float lasttime, bool isTimeScaleExclusive = false)
	{
		if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.TimeStop))
		{
			return;
		}
		SharedBattleCtr sharedBattleCtr = SharedBattleCtr.GetSharedBattleCtr();
		if (sharedBattleCtr == null)
		{
			Debug.Log("Find ShareBattle Controller Faild!");
			return;
		}
		sharedBattleCtr.TimeScaleChange(ChangeScale, lasttime, false, isTimeScaleExclusive);
	}

	/// <summary>
	/// Applies a light stagger to Receiver: ends its skill, plays an interrupt animation that fits
	/// its state and disables it for DisableTime. Unless isIgnoreInvincible is set, it also grants
	/// interrupt invincibility.
	/// </summary>
	public static void Interuption(GameObject Launcher, GameObject Receiver, int InteruptForce, float DisableTime, bool isIgnoreInvincible = false, bool isJudgeTorlence = true, bool isRelatedCombo = false, int MaxForce = 0, int MinForce = 0)
	{
		// Objects outside the Character layer take no reaction.
		if (Receiver != null && Receiver.layer != (int)ModelLayer.Character)
		{
			return;
		}
		CharCtr receiverCtr = Receiver.GetComponent<CharCtr>();
		CharSkillCtr receiverSkill = Receiver.GetComponent<CharSkillCtr>();
		Animator receiverAnimator = Receiver.GetComponent<Animator>();
		CharInstanceModel receiverStatus = Receiver.GetComponent<CharInstanceModel>();
		if (receiverCtr == null || receiverAnimator == null || receiverSkill == null || receiverStatus == null)
		{
			Debug.Log("Interuption faild!");
			return;
		}
		// Receivers that are grasped, in the RunTurn02 state, or running a death skill are left
		// untouched.
		if (receiverCtr.IsGrasped || receiverAnimator.GetCurrentAnimatorStateInfo(0).IsName("RunTurn02") || receiverCtr.GetCharStateParams().m_IsInDeadSkill)
		{
			return;
		}

		// The hit lands only when its force strictly exceeds Tolerance. Without combo scaling,
		// force is InteruptForce plus the launcher's Sunder: 40 + 20 = 60 fails against Tolerance
		// 60 and lands against 59.
		if (isJudgeTorlence)
		{
			if (isRelatedCombo)
            {
                // With combo scaling, MinForce is added once per combo counted on the receiver,
                // and the total is capped at MaxForce. For example, InteruptForce 30, MinForce 5,
                // combo 4 and Sunder 10 give 60, and MaxForce 50 cuts that to 50. With MaxForce at
                // its default of 0, every sum is capped at 0, so any non-negative Tolerance blocks
                // the hit.
                float sum = InteruptForce + (MinForce * Status.GetCharComboCount(Receiver)) + Launcher.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Sunder;
                if (sum > MaxForce)
				{
					sum = MaxForce;
				}

                if (receiverStatus.RoleStatus.FightAttribute.Tolerance >= sum)
                {
                    return;
                }
            }
            else if (receiverStatus.RoleStatus.FightAttribute.Tolerance >= InteruptForce + Launcher.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Sunder)
			{
				return;
			}
		}

		// A climbing receiver is forced off the wall (a force move of -1 along X for 0.2 s, with
		// character collisions ignored for 0.2 s) and knocked down. This branch comes before the
		// status and defend checks, so they do not apply to it.
		if (receiverCtr.GetCharStateParams().m_ClimbingPara != 0)
		{
			receiverCtr.SetForceMove(-1, 0f, 0.2f, true, CharForceMoveType.X, true, false);
			receiverCtr.IgnoreCharCollider(0.2f);
			receiverSkill.OnSkillEnds(null, true, false);
			receiverCtr.GetCharStateParams().m_InJumpping = false;
			receiverCtr.GetCharStateParams().m_ClimbingPara = 0;
			receiverCtr.GetCharStateParams().m_JumpTimes = 0;
			receiverAnimator.Play("Knockdown", 0, 0f);
		}
		else if (!receiverStatus.IsHaveCurrentStatus(StatusFuncType.InvalidInterrupt))
		{
			// A receiver with InvalidParaAndDel ignores the hit half the time: Random.Range(0,
			// 100) returns 0..99, and 50..99 is half of that range.
			if (receiverStatus.IsHaveCurrentStatus(StatusFuncType.InvalidParaAndDel) && Random.Range(0, 100) >= 50)
            {
				return;
            }
			// An active defend skill cancels the whole reaction.
			if (!string.IsNullOrEmpty(receiverCtr.GetCharStateParams().m_CurrentDefendSkill))
            {
				return;
            }
			// ReboundKnife statuses are cleared before any animation change.
			Status.ClearCurrentStatusFuncEventList(StatusFuncType.ReboundKnife, Receiver);
			// When an NPC hits the player, the player's m_GravityLastTime is set to zero.
			if (Launcher.tag == "NPC" && Receiver.tag == "Player")
			{
				receiverCtr.GetCharStateParams().m_GravityLastTime = 0f;
			}
			// A receiver with m_FloatPara above 0 plays FloatInterupt and is disabled, but gets no
			// InterruptTrigger.
			if (receiverCtr.GetCharStateParams().m_FloatPara > 0 && receiverCtr.GetCharStateParams().m_ClimbingPara == 0)
			{ 
				receiverSkill.OnSkillEnds(null, true, false);
				receiverAnimator.Play("FloatInterupt", 0, 0f); 
				receiverCtr.GetCharStateParams().m_InJumpping = false;
                receiverCtr.GetCharStateParams().m_JumpTimes = 0;
				receiverCtr.GetCharStateParams().m_BoundFloatLastTime = 0f;
				AddDisableToChar(Receiver, DisableTime);
				if (!isIgnoreInvincible)
				{
					receiverCtr.AddInterruptInvincibleStatus(false, 0f);
				}
			}
			else if (receiverCtr.GetCharStateParams().StandbyState > 0.01 && receiverCtr.GetCharStateParams().StandbyState < 1.01)
			{
				receiverSkill.OnSkillEnds(null, true, false);
				receiverAnimator.Play("CrouchInterupt", 0, 0f);
				receiverCtr.GetCharStateParams().m_InJumpping = false;
				receiverCtr.GetCharStateParams().m_JumpTimes = 0;
				AddDisableToChar(Receiver, DisableTime);
				receiverCtr.GetCharStateParams().m_StartInterupt = true;
				Receiver.GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
			else
			{
				// The state is captured before OnSkillEnds, so the choice below uses the state
				// that was playing when the hit landed.
				AnimatorStateInfo asi = receiverAnimator.GetCurrentAnimatorStateInfo(0);
				receiverSkill.OnSkillEnds(null, true, false);
				receiverCtr.GetCharStateParams().m_InJumpping = false;
				receiverCtr.GetCharStateParams().m_JumpTimes = 0;

				// Repeated interrupts alternate between Interupt0 and Interupt1, so each hit
				// starts a fresh animation. A knockdown while not climbing, or FloatKnockdownEnd,
				// goes to FloatKnockdownEnd. Getup keeps playing, and any other state starts
				// Interupt0.
				if (asi.IsName("Interupt0"))
				{
					receiverAnimator.Play("Interupt1", 0, 0f);
				}
				else if (asi.IsName("Interupt1"))
				{
					receiverAnimator.Play("Interupt0", 0, 0f);
				}
				else if ((asi.IsName("Knockdown") || asi.IsName("FloatKnockdown")) && receiverCtr.GetCharStateParams().m_ClimbingPara != 1 && receiverCtr.GetCharStateParams().m_ClimbMovingPara != 1 || asi.IsName("FloatKnockdownEnd"))
				{
					receiverAnimator.Play("FloatKnockdownEnd", 0, 0f);
				}
                else if (!asi.IsName("Getup"))
                {
					receiverAnimator.Play("Interupt0", 0, 0f);
				}

				AddDisableToChar(Receiver, DisableTime);
				receiverCtr.GetCharStateParams().m_StartInterupt = true;
				Receiver.GetComponent<Rigidbody>().velocity = Vector3.zero;
				// Only this standard branch clears movement and fires InterruptTrigger.
				receiverCtr.GetCharStateParams().SetMoving(MoveType.None);
				if (!isIgnoreInvincible)
				{
					receiverCtr.AddInterruptInvincibleStatus(false, 0f);
				}
				Status.TriggerStatus(StatusFuncType.InterruptTrigger, Launcher, Receiver);
			}
		}
	}

	/// <summary>
	/// A heavier reaction than Interuption, using the same checks. It plays a Knockback animation,
	/// changes facing, optionally slides the receiver by Distance over MoveTime, then applies
	/// disable time and invincibility. Receivers flagged m_IsIngoreBackAndDown get an Interuption
	/// with the same force arguments instead.
	/// </summary>
	public static void Knockback(GameObject Launcher, GameObject Receiver, int InteruptForce, float Distance, float DisableTime, float MoveTime, bool isIgnoreInvincible, float SpeedChange = 0f, bool isJudgeTorlence = true, bool isRelatedCombo = false, int MaxForce = 0, int MinForce = 0, string attackForward = "None")
	{
		if (Receiver.layer != (int)ModelLayer.Character)
		{
			return;
		}
		CharCtr receiverCtr = Receiver.GetComponent<CharCtr>();
		CharSkillCtr receiverSkill = Receiver.GetComponent<CharSkillCtr>();
		Animator receiverAnimator = Receiver.GetComponent<Animator>();
		CharInstanceModel receiverStatus = Receiver.GetComponent<CharInstanceModel>();
		if (receiverCtr == null || receiverAnimator == null || receiverSkill == null || receiverStatus == null)
		{
			Debug.Log("Knockback faild!");
			return;
		}
		if (receiverCtr.m_IsIngoreBackAndDown)
        {
			Interuption(Launcher, Receiver, InteruptForce, DisableTime, isIgnoreInvincible, isJudgeTorlence, isRelatedCombo, MaxForce, MinForce);
			return;
        }
		// The blocking-state check runs after the redirect above, so a redirected hit relies on
		// Interuption's identical check.
		if (receiverCtr.IsGrasped || receiverAnimator.GetCurrentAnimatorStateInfo(0).IsName("RunTurn02") || receiverCtr.GetCharStateParams().m_IsInDeadSkill)
		{
			return;
		}
		if (isJudgeTorlence)
		{
            if (isRelatedCombo)
            {
                float sum = InteruptForce + (MinForce * Status.GetCharComboCount(Receiver)) + Launcher.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Sunder;
                if (sum > MaxForce)
				{
					sum = MaxForce;
				}

                if (receiverStatus.RoleStatus.FightAttribute.Tolerance >= sum)
                {
                    return;
                }
            }
            else if (receiverStatus.RoleStatus.FightAttribute.Tolerance >= InteruptForce + Launcher.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Sunder)
			{
				return;
			}
		}

		// There is no climbing special case here. The crouch and standard branches clear
		// m_ClimbingPara, and the airborne branch requires it to be 0.
		if (!receiverStatus.IsHaveCurrentStatus(StatusFuncType.InvalidKnockback))
		{
			if (receiverStatus.IsHaveCurrentStatus(StatusFuncType.InvalidParaAndDel) && Random.Range(0, 100) >= 50)
			{
				return;
			}
			if (!string.IsNullOrEmpty(receiverCtr.GetCharStateParams().m_CurrentDefendSkill))
			{
				return;
			}
			Status.ClearCurrentStatusFuncEventList(StatusFuncType.ReboundKnife, Receiver);
			if (Launcher.tag == "NPC" && Receiver.tag == "Player")
			{
				receiverCtr.GetCharStateParams().m_GravityLastTime = 0f;
			}

			// Jumping or floating receivers that are not climbing play FloatInterupt.
			if ((receiverCtr.GetCharStateParams().m_InJumpping || receiverCtr.GetCharStateParams().m_FloatPara > 0) &&
				receiverCtr.GetCharStateParams().m_ClimbingPara == 0)
			{
				receiverSkill.OnSkillEnds(null, true, false);
				receiverCtr.GetCharStateParams().m_InJumpping = false;
				receiverCtr.GetCharStateParams().m_JumpTimes = 0;
				receiverAnimator.Play("FloatInterupt", 0, 0f);
			}
			else if (receiverCtr.GetCharStateParams().StandbyState > 0.01 && receiverCtr.GetCharStateParams().StandbyState < 1.01)
			{
				receiverSkill.OnSkillEnds(null, true, false);
				receiverCtr.GetCharStateParams().m_InJumpping = false;
				receiverCtr.GetCharStateParams().m_ClimbingPara = 0;
				receiverCtr.GetCharStateParams().m_JumpTimes = 0;
				receiverAnimator.Play("CrouchInterupt", 0, 0f);
			}
			else
			{
				AnimatorStateInfo asi = receiverAnimator.GetCurrentAnimatorStateInfo(0);
                receiverSkill.OnSkillEnds(null, true, false);
				receiverCtr.GetCharStateParams().m_InJumpping = false;
				receiverCtr.GetCharStateParams().m_ClimbingPara = 0;
				receiverCtr.GetCharStateParams().m_JumpTimes = 0;

				// Knockback0 and Knockback1 (together with their End states) alternate on repeated
				// hits. Knocked-down states go to FloatKnockdownEnd, Getup keeps playing, and any
				// other state starts Knockback0.
				if (asi.IsName("Knockback0") || asi.IsName("KnockbackEnd0"))
				{
					receiverAnimator.Play("Knockback1", 0, 0f);
				}
				else if (asi.IsName("Knockback1") || asi.IsName("KnockbackEnd1"))
				{
					receiverAnimator.Play("Knockback0", 0, 0f);
				}
				else if (asi.IsName("Knockdown") || asi.IsName("FloatKnockdown") || asi.IsName("FloatKnockdownEnd"))
				{
					receiverAnimator.Play("FloatKnockdownEnd", 0, 0f);
				}
				else if(!asi.IsName("Getup"))
				{
					receiverAnimator.Play("Knockback0", 0, 0f);
				}
			}

			// With None, the receiver takes the reverse of the launcher's facing flag. Left and
			// Right force true and false. Any other string, or a launcher without CharCtr, leaves
			// facing unchanged. The match is an exact, case-sensitive string comparison.
			if (attackForward == AttackForwad.None.ToString())
			{
				if (Launcher.GetComponent<CharCtr>() != null)
				{
					receiverCtr.SetCharForword(!Launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, true, false, true);
				}
			}
			else if (attackForward == AttackForwad.Left.ToString())
			{
				receiverCtr.SetCharForword(true, true, false, true);
			}
			else if (attackForward == AttackForwad.Right.ToString())
			{
				receiverCtr.SetCharForword(false, true, false, true);
			}
			// Facing is locked for DisableTime even when no facing change was made.
			receiverCtr.GetCharStateParams().m_ForbidChangeForwardTime = DisableTime;

			// A receiver in Getup skips everything below: no velocity reset, slide, disable,
			// invincibility or KnockbackTrigger.
			if (!receiverAnimator.GetCurrentAnimatorStateInfo(0).IsName("Getup"))
			{
				Receiver.GetComponent<Rigidbody>().velocity = Vector3.zero;
				// The receiver slides only when MoveTime and |Distance| are both positive; a
				// negative Distance is allowed. Air units pass false as the fourth SetForceMove
				// argument and ground units pass true.
				if (MoveTime > 0f && Mathf.Abs(Distance) > 0f)
				{
                    if (receiverCtr.roleEntity.ActivityRange == SpaceRange.Air)
                    {
						receiverCtr.SetForceMove(Distance, SpeedChange, MoveTime, false, CharForceMoveType.X, false, true);
					}
                    else
                    {
						receiverCtr.SetForceMove(Distance, SpeedChange, MoveTime, true, CharForceMoveType.X, false, true);
					}
				}
				// Disable state is set directly here, whereas Interuption goes through
				// AddDisableToChar.
				receiverCtr.GetCharStateParams().m_DisableLastTime = DisableTime;
				receiverCtr.GetCharStateParams().m_IsDisable = true;
				if (!isIgnoreInvincible)
				{
					receiverCtr.AddInterruptInvincibleStatus(false, 0f);
				}
				Status.TriggerStatus(StatusFuncType.KnockbackTrigger, Launcher, Receiver);
			}
		}
	}

	/// <summary>
	/// The strongest reaction. It knocks a grounded receiver down, slides it and disables it. Air
	/// units are passed to Knockback, and receivers ignoring back and down hits are passed to
	/// Interuption.
	/// </summary>
	public static void Knockdown(GameObject Launcher, GameObject Receiver, int InteruptForce, float Distance, float DisableTime, float MoveTime, bool isIgnoreInvincible, float SpeedChange = 0f, bool isJudgeTorlence = true, bool isRelatedCombo = false, int MaxForce = 0, int MinForce = 0, string attackForward = "None")
	{
		if (Receiver.layer != (int)ModelLayer.Character)
		{
			return;
		}
		CharCtr receiverCtr = Receiver.GetComponent<CharCtr>();
		CharSkillCtr receiverSkill = Receiver.GetComponent<CharSkillCtr>();
		Animator receiverAnimator = Receiver.GetComponent<Animator>();
		CharInstanceModel receiverStatus = Receiver.GetComponent<CharInstanceModel>();
		// Dead-skill and grasped receivers are rejected here with a log line, before either
		// redirect.
		if (receiverCtr == null || receiverAnimator == null || receiverSkill == null || receiverStatus == null || receiverCtr.GetCharStateParams().m_IsInDeadSkill || receiverCtr.IsGrasped)
		{
			Debug.Log("Knockdown faild!");
			return;
		}
		if (receiverCtr.m_IsIngoreBackAndDown)
		{
			// isIgnoreInvincible is not forwarded; false is passed, so the Interuption grants
			// invincibility in its float and standard branches.
			Interuption(Launcher, Receiver, InteruptForce, DisableTime, false, isJudgeTorlence, isRelatedCombo, MaxForce, MinForce);
			return;
		}
		// Air units cannot be knocked down and receive a Knockback with every argument forwarded.
		// A null roleEntity skips this redirect.
		if (receiverCtr.roleEntity != null && receiverCtr.roleEntity.ActivityRange == SpaceRange.Air)
        {
			Knockback(Launcher, Receiver, InteruptForce, Distance, DisableTime, MoveTime, isIgnoreInvincible, SpeedChange, isJudgeTorlence,
				isRelatedCombo, MaxForce, MinForce, attackForward);
			return;
        }
		// Tolerance is tested only when m_FloatPara is 0. A floating receiver is knocked down
		// whatever its Tolerance.
		if (receiverCtr.GetCharStateParams().m_FloatPara == 0)
		{
			if (isJudgeTorlence)
			{
                if (isRelatedCombo)
                {
                    float sum = InteruptForce + (MinForce * Status.GetCharComboCount(Receiver)) + Launcher.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Sunder;
                    if (sum > MaxForce)
					{
						sum = MaxForce;
					}

                    if (receiverStatus.RoleStatus.FightAttribute.Tolerance >= sum)
                    {
                        return;
                    }
                }
				else if (receiverStatus.RoleStatus.FightAttribute.Tolerance >= InteruptForce + Launcher.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Sunder)
				{
					return;
				}
			}
		}

		if (!receiverStatus.IsHaveCurrentStatus(StatusFuncType.InvalidKnockdown))
		{
			if (receiverStatus.IsHaveCurrentStatus(StatusFuncType.InvalidParaAndDel) && Random.Range(0, 100) >= 50)
			{
				return;
			}
			// A sleeping receiver has its Sleep status cleared by the hit.
			if (receiverStatus.IsHaveCurrentStatus(StatusFuncType.Sleep))
            {
				Status.ClearCurrentStatusFuncEventList(StatusFuncType.Sleep, Receiver);
			}
			Status.ClearCurrentStatusFuncEventList(StatusFuncType.ReboundKnife, Receiver);
			if (Launcher.tag == "NPC" && Receiver.tag == "Player")
			{
				receiverCtr.GetCharStateParams().m_GravityLastTime = 0f;
			}

			if ((receiverCtr.GetCharStateParams().m_InJumpping || receiverCtr.GetCharStateParams().m_FloatPara > 0) && receiverCtr.GetCharStateParams().m_ClimbingPara == 0)
			{
				receiverSkill.OnSkillEnds(null, true, false);
				receiverCtr.GetCharStateParams().m_InJumpping = false;
				receiverCtr.GetCharStateParams().m_JumpTimes = 0;
				receiverAnimator.Play("FloatInterupt", 0, 0f);
			}
			else if (!receiverAnimator.GetCurrentAnimatorStateInfo(0).IsName("Getup") && !receiverAnimator.GetCurrentAnimatorStateInfo(0).IsName("Knockdown")
				&& !receiverAnimator.GetCurrentAnimatorStateInfo(0).IsName("FloatKnockdown") && !receiverAnimator.GetCurrentAnimatorStateInfo(0).IsName("FloatKnockdownEnd"))
			{
				receiverSkill.OnSkillEnds(null, true, false);
				receiverCtr.GetCharStateParams().m_InJumpping = false;
				receiverCtr.GetCharStateParams().m_JumpTimes = 0;
				receiverAnimator.Play("Knockdown", 0, 0f);
			}
			else
			{
                receiverSkill.OnSkillEnds(null, true, false);
				receiverCtr.GetCharStateParams().m_InJumpping = false;
				receiverCtr.GetCharStateParams().m_JumpTimes = 0;
				if (receiverAnimator.GetCurrentAnimatorStateInfo(0).IsName("Getup"))
                {
					receiverAnimator.Play("Knockdown", 0, 0f);
				}
                else
                {
					receiverAnimator.Play("FloatKnockdownEnd", 0, 0f);
				}
			}

			if (attackForward == AttackForwad.None.ToString())
			{
				if (Launcher.GetComponent<CharCtr>() != null)
				{
					receiverCtr.SetCharForword(!Launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, true, false, true);
				}
			}
			else if (attackForward == AttackForwad.Left.ToString())
			{
				receiverCtr.SetCharForword(true, true, false, true);
			}
			else if (attackForward == AttackForwad.Right.ToString())
			{
				receiverCtr.SetCharForword(false, true, false, true);
			}
			receiverCtr.GetCharStateParams().m_ForbidChangeForwardTime = DisableTime;

			// Unlike Knockback, there is no Getup exception here. The slide always passes true as
			// the fourth argument, because air units were redirected earlier.
			Receiver.GetComponent<Rigidbody>().velocity = Vector3.zero;
			if (MoveTime > 0f && Mathf.Abs(Distance) > 0f)
			{
				receiverCtr.SetForceMove(Distance, SpeedChange, MoveTime, true, CharForceMoveType.X, false, true);
			}
			receiverCtr.GetCharStateParams().m_DisableLastTime = DisableTime;
			receiverCtr.GetCharStateParams().m_IsDisable = true;
			if (!isIgnoreInvincible)
			{
				// The first argument is true here, while Interuption and Knockback pass false.
				receiverCtr.AddInterruptInvincibleStatus(true, 0f);
			}
			Status.TriggerStatus(StatusFuncType.KnockdownTrigger, Launcher, Receiver);
		}
	}
}
