/*
 * Applies a single skill hit from a launcher object to a receiver object in a Unity scene and
 * drives its gameplay and UI effects. HPChange first finds the real receiver: a hit on a body part
 * counts against the part's owner. It then returns early for hits that should have no effect. It
 * builds the damage from the skill data, combo and state multipliers and LFight.Damage, and lets
 * defensive statuses cancel the hit before a fixed chain of Status modifiers adjusts it.
 * Afterwards it writes HP, fires kill and death handling, and picks the sound and hit effect from
 * the specify string. Last come the HP bars, floating numbers, combo display and player task
 * checks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Logic;

public partial class SkillEventsAct
{
	/// <summary>
	/// Resolves one hit end to end. specify must contain '#': its first part is the hit-sound tag
	/// and its second part chooses the effect mode. attMaterialType must be an AttackType name,
	/// because Enum.Parse reads it below. damage is the negation of what LFight.Damage returns and
	/// is passed to AddCurHP unchanged. isCanNotDead with lowestLifePer keeps HP at a floor
	/// fraction of LifeLimit.
	/// </summary>
	public static void HPChange(GameObject launcher, GameObject receiverChar, bool isLast,int change,float changeScale, int skillID, float volumeRatio = 1f,string attMaterialType = "Blade", string specify = "Default#Default",GameObject ShootArea = null,List<GameObject> allReceviers = null, float loseHpDamageAddPer = 0,float comboAttackAdd =0,int comboCount = 0,float comboAttackPerMax =0,bool isClearCombaCount = false,bool isCanNotDead = false,float lowestLifePer = 0,bool IsTriggerCombo = true)
    {
		// Any hit on the player switches on the main interface's third child and raises its
		// AttackBool flag. This runs before the neutral-camp check, so it happens even if the hit
		// is then ignored.
		if (receiverChar.tag == "Player") {
			GameObject mainUICanvasObj = GameObject.Find("MainInterface(Clone)");
			if(mainUICanvasObj != null)
			{
				mainUICanvasObj.transform.GetChild(2).gameObject.SetActive(true);
				if(!mainUICanvasObj.transform.GetChild(2).gameObject.GetComponent<UIOpenAttackCtr>().AttackBool)
				{
					mainUICanvasObj.transform.GetChild(2).gameObject.GetComponent<UIOpenAttackCtr>().AttackBool = true;
				}
			}
		}
		// A receiver in the NonStandPoint camp ignores hits completely. The check covers the
		// object itself and, when a body part is hit, the part's owning character.
		if (receiverChar.GetComponent<CharInstanceModel>() != null && receiverChar.GetComponent<CharInstanceModel>().RoleStatus.SideNum == Assets.Scripts.Model.CampType.NonStandPoint)
		{
			return;
		}
		if (receiverChar.GetComponent<CharPartCtr>() != null) {
			GameObject obj = receiverChar.GetComponent<CharPartCtr>().CharObj;
			if(obj != null && obj.GetComponent<CharInstanceModel>().RoleStatus.SideNum == Assets.Scripts.Model.CampType.NonStandPoint)
			{
				return;
			}	
		}
		CharPartCtr partCtr = null;
		// recCharObj keeps the object that was actually struck, which may be a part. receiverChar
		// is switched to the owner, so stats and statuses come from the owner, while raycasts,
		// sounds and effects target the struck part.
		GameObject recCharObj = receiverChar;
		if (receiverChar.GetComponent<CharPartCtr>() != null) {
			partCtr = receiverChar.GetComponent<CharPartCtr>();
			receiverChar = partCtr.CharObj;
		}
		// When the player hits with its own character rather than a ReplisomeObj, the hit's inputs
		// are copied into the attribute panel so it can show them against the owning receiver.
		if (launcher.tag == "Player" && launcher.GetComponent<ReplisomeObj>() == null) {
			if (UIGlobCtr.Instance.CharAttributeObj != null)
			{
				UIGlobCtr.Instance.CharAttributeObj.GetComponent<CharAttributeCtr>().AttackCharObj = launcher;
				UIGlobCtr.Instance.CharAttributeObj.GetComponent<CharAttributeCtr>().attackScale = changeScale;
				UIGlobCtr.Instance.CharAttributeObj.GetComponent<CharAttributeCtr>().attackValue = change;
				UIGlobCtr.Instance.CharAttributeObj.GetComponent<CharAttributeCtr>().attackType = attMaterialType;
				UIGlobCtr.Instance.CharAttributeObj.GetComponent<CharAttributeCtr>().charObj = receiverChar;
			}
		
		}
		if (UIGlobCtr.Instance.CharDropObj != null) {
			if(launcher.name == LPlayerStatus.CurrentPlayer)
				UIGlobCtr.Instance.CharDropObj.GetComponent<CharAttributeCtr>().charObj = receiverChar;
		}


		// This is the owner's position taken before any effects play. It anchors the floating
		// number when the hit is not on a part.
		Vector3 hurtPoint = receiverChar.transform.position;
		bool temIsPartHp = false;

        //写一个是被攻击者不触发伤害的状态
		if (receiverChar.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Coma") && !receiverChar.GetComponent<CharCtr>().GetCharStateParams().m_bSleepStatus) 
		{
			return;
		}

		/////////////////////  计算伤害  //////////////////////////////
		CharInstanceModel receiverModel = receiverChar.GetComponent<CharInstanceModel>();
		CharInstanceModel launcherModel = launcher.GetComponent<CharInstanceModel>();

		if (receiverModel.IsHaveCurrentStatus(StatusFuncType.InvalidHpChange))
		{
			return;
		}

		//替身攻击类型
		if (launcher.name.Contains("_Goust") && launcher.GetComponent<ReplisomeObj>() != null) 
		{
			// For a "_Goust" launcher, the HP type turns the hit into a Special attack with zero
			// base change and scale 1. The MP type only switches the attack type, and only when
			// one is set.
			int ghostType = launcher.GetComponent<ReplisomeObj>().ReplisomeType;
			if(ghostType == (int)GhostTypeEnum.HpType)
			{
				attMaterialType = AttackType.Special.ToString();
				change = 0;
				changeScale = 1f;
			}
			else if(ghostType == (int)GhostTypeEnum.MpType && !string.IsNullOrEmpty(launcher.GetComponent<ReplisomeObj>().ChangeAttackType))
			{
				attMaterialType = launcher.GetComponent<ReplisomeObj>().ChangeAttackType;
			}
		}

		//如果攻击者可以改变攻击类型
		if (launcherModel.IsHaveCurrentStatus (StatusFuncType.ChangeAttackType)) 
		{
			// The status returns an object that is cast to string. A null or empty result keeps
			// the attack type worked out so far.
			string changeType = (string)Status.TriggerStatusByReturnValue(StatusFuncType.ChangeAttackType,launcher);
			if(!string.IsNullOrEmpty(changeType))
			{
				attMaterialType = changeType;
			}
		}

		// The skill's own damage data adjusts change and changeScale by reference, before the
		// combo and state multipliers are applied.
		Status.GetSkillDamage (launcher, skillID, ref change, ref changeScale);

		float buffScale = 0;
		if(launcher.GetComponent<ReplisomeObj>() == null)
		{
			// The combo bonus is comboAttackAdd times the receiver's current combo count, capped
			// by comboAttackPerMax only when that cap is positive. For example, 0.05 × 4 = 0.2
			// with a cap of 0.15 adds 0.15 to changeScale. Replica launchers get no bonus.
			buffScale = comboAttackAdd * Status.GetCharComboCount(receiverChar);
			if(comboAttackPerMax > 0f && buffScale > comboAttackPerMax)
				buffScale = comboAttackPerMax;
			if(buffScale > 0)
			{
				changeScale += buffScale;
			}
		}

		if(launcher.GetComponent<NetherCharStateCtr>() != null)
		{
			// A launcher with NetherCharStateCtr multiplies the whole scale, combo bonus included,
			// by m_AttackPer.
			changeScale *= launcher.GetComponent<NetherCharStateCtr>().m_AttackPer;
		}

		// temIsPartHp comes back from LFight.Damage and later chooses floating-number style 2
		// instead of 1.
		int damage = -LFight.Damage(launcherModel.RoleStatus,receiverModel.RoleStatus, change, changeScale, (AttackType)Enum.Parse(typeof(AttackType), attMaterialType),out temIsPartHp,skillID);
		
		if (partCtr != null) {
			// The part takes the damage before scaling. The owner then takes it scaled by the
			// part's CurrentScale, so a scale of 0.5 turns -100 into -50.
			partCtr.ChangeLife (damage);
			damage = (int)(damage*partCtr.CurrentScale);
		}
		
		string[] parTempStr = specify.Split ('#');

		CharCtr receiverCtr = receiverChar.GetComponent<CharCtr> ();

		ESkills skill = LBase.Get<ESkills> (skillID);

		if (receiverChar.GetComponent<AIContorller> () != null) {
			// The launcher is added to the NPC's hostility list before any defence check, so even
			// a blocked hit makes it hostile.
			receiverChar.GetComponent<AIContorller>().imNPC.AddToFightHostilityList(launcher);
		}

		TriggerObstacleEffectCtr tempTriggerEffectCtr;
		//替身状态下对人物伤害值进行修改
		if (receiverChar.name.Contains ("_Goust") && receiverChar.GetComponent<ReplisomeObj>() != null) 
		{
			// A "_Goust" receiver scales incoming damage by its GetDamagePer. Only when it is not
			// one does a nether state's m_DamagePer apply, so the two never combine.
			damage = (int)(damage * receiverChar.GetComponent<ReplisomeObj>().GetDamagePer());
		}
		else if(receiverChar.GetComponent<NetherCharStateCtr>() != null)
		{
			damage = (int)(damage * receiverChar.GetComponent<NetherCharStateCtr>().m_DamagePer);
		}
		//对人物伤害修改判断完成

		bool isInvalidDefendSkillAndRebKnife = launcherModel.IsHaveCurrentStatus(StatusFuncType.InvalidAnyDefSkillAndRebKnife);
		// DefendSkill works only while the receiver is neither paralysed nor asleep. If the
		// launcher ignores defences, the defend status is used up without blocking. If the defence
		// succeeds, it is cleared and the whole hit ends.
		if (receiverModel.IsHaveCurrentStatus(StatusFuncType.DefendSkill) 
		    && !receiverModel.IsHaveCurrentStatus(StatusFuncType.Paralysis)
		    && !receiverModel.IsHaveCurrentStatus(StatusFuncType.Sleep))
		{
			if(!launcherModel.IsHaveCurrentStatus(StatusFuncType.InvalidDefendSkill) && !isInvalidDefendSkillAndRebKnife)
			{
				if(Status.DefendSkill(receiverChar,launcher,string.Empty + skill.AttackDistance))
				{
					Status.ClearCurrentStatusFuncEventList(StatusFuncType.DefendSkill,receiverChar);
					return;
				}
			}
			else
			{
				Status.ClearCurrentStatusFuncEventList(StatusFuncType.DefendSkill,receiverChar);
			}
		}

		if(receiverModel.IsHaveCurrentStatus(StatusFuncType.DefendQE)
		   && !receiverModel.IsHaveCurrentStatus(StatusFuncType.Paralysis)
		   && !receiverModel.IsHaveCurrentStatus(StatusFuncType.Sleep))
		{
			// A successful DefendQE also cancels the entire hit, before any damage modifier runs.
			if(Status.TriggerDefendQE(receiverModel.gameObject,launcher))
				return;

		}

		//反弹刀
		if(receiverModel.IsHaveCurrentStatus(StatusFuncType.ReboundKnife) && !launcherModel.IsHaveCurrentStatus(StatusFuncType.InvalidReboundKnife) && !isInvalidDefendSkillAndRebKnife)
		{
			// A successful rebound ends the hit. Against a Far skill it also ends the launcher's
			// current skill, and the obstacle effect plays on the struck part if there is one.
			if(Status.TriggerReboundKnife(receiverChar,launcher,string.Empty + skill.AttackDistance))
			{
				if(skill.AttackDistance == AttackDistanceType.Far)
				{
					launcher.GetComponent<CharCtr>().GetCharStateParams().m_EndSkillStatus = true;
				}

				tempTriggerEffectCtr = receiverModel.GetComponentInChildren<TriggerObstacleEffectCtr>();
				if(tempTriggerEffectCtr != null)
				{	
					if(partCtr != null)
					{
						tempTriggerEffectCtr.PlayObstacleEffect(partCtr.gameObject);
					}
					else
					{
						tempTriggerEffectCtr.PlayObstacleEffect(null);
					}
				}
				return;
			}
		}

		// These modifiers run in a fixed order: status damage bonus, then the lose-HP bonus, then
		// HP transform, then the low-HP target bonus. Each one takes the result of the one before.
		damage = Status.TriggerDamageAdd(launcher,receiverChar,damage,skillID);

		if(loseHpDamageAddPer>0)
		{
			// The bonus grows the magnitude whatever the sign. For example, damage -200 with 0.25
			// becomes -200 + (int)(-50) = -250.
			damage = damage + (int)(damage * loseHpDamageAddPer);
		}

		damage = Status.TriggerHPTransformDamage (launcher,damage);
		damage = Status.TriggerTargetLowerHPIncreaseDamage(launcher,receiverChar,damage);

		//盾状态
		if (receiverModel.IsHaveCurrentStatus (StatusFuncType.Shield)) 
		{
			// The shield status returns the damage left over after absorbing the hit.
			damage = Status.TriggerCurrentStatusFunc(StatusFuncType.Shield,launcher,receiverChar,damage);
		}

		//反击
		if (!receiverModel.IsHaveCurrentStatus (StatusFuncType.InvalidRebound) && receiverModel.IsHaveCurrentStatus (StatusFuncType.Rebound)) 
		{
			Status.TriggerRebound (launcher, receiverChar,string.Empty + skill.AttackDistance);
		}

		//受击者最大伤害
		if(receiverModel.IsHaveCurrentStatus(StatusFuncType.MaxDamage))
		{
			// MaxDamage replaces the damage with the negated status value instead of adjusting it.
			damage = -Status.GetMaxDamage(receiverModel.gameObject,launcher);
		}

		//攻击者吸藍状态    吸藍要在伤害改變之前 因為吸蓝与伤害无关
		if (launcherModel.IsHaveCurrentStatus (StatusFuncType.StealMP)) 
		{
			Status.TriggerStealEffect(StatusFuncType.StealMP,launcher,receiverChar,damage);
		}
		
		//攻击者吸血状态
		if (launcherModel.IsHaveCurrentStatus (StatusFuncType.StealHP)) 
		{
			Status.TriggerStealEffect(StatusFuncType.StealHP,launcher,receiverChar,damage);
		}

		//吸血吸藍要在伤害改變之前 因為吸血与伤害关系需要独立处理  2015/4/21

		if (receiverCtr == null) {
			// The steal effects above have already run by this point, even when no CharCtr is
			// found.
			Debug.Log("HP Change Faild!");
			return;
		}
		//攻击者处于隐身状态时按比例修改伤害
		if(launcherModel.IsHaveCurrentStatus(StatusFuncType.Hide))
		{
			// Damage from a hidden launcher is scaled by a factor the status computes from the
			// skill, attack type and current damage.
			damage = (int)(damage*Status.GetHideEffectPerent(launcher,receiverChar,skillID,attMaterialType,damage));
		}

		//受击者免伤
		damage = Status.TriggerDamageDrate (launcher,receiverChar,damage,skillID);

		//解除隐身状态
		if(receiverModel.IsHaveCurrentStatus(StatusFuncType.Hide))
		{
			// Being hit ends the receiver's own hide status, with the final damage passed along.
			Status.ClearHideStatus(receiverChar,launcher,attMaterialType,damage);
		}

		if(skill != null)
		{
			// A per-distance hit counter is raised before the two injured-count triggers below
			// run. The counter is skipped when the skill lookup found nothing.
			switch(skill.AttackDistance)
			{
			case AttackDistanceType.Normal:
				receiverCtr.GetCharStateParams().m_NormalDisInjuredCount++;
				break;
			case AttackDistanceType.Far:
				receiverCtr.GetCharStateParams().m_FarDisInjuredCount++;
				break;
			case AttackDistanceType.Near:
				receiverCtr.GetCharStateParams().m_NearDisInjuredCount++;
				break;
			case AttackDistanceType.Special:
				receiverCtr.GetCharStateParams().m_SpecialDisInjuredCount++;
				break;
			}
		}
		
		Status.TriggerSpecialInjuredCount(receiverCtr.gameObject);
		
		if(!isInvalidDefendSkillAndRebKnife && skill != null)
			Status.TriggerInjuredCountToDefend(receiverCtr.gameObject,skill.AttackDistance);
		
		// LoseLife defences can change damage by reference, but only while the receiver is not
		// already in its death skill.
		if(!receiverCtr.GetCharStateParams().m_IsInDeadSkill)
		{
			//受击者会LOSE LIFE DEFEND
			if(receiverModel.IsHaveCurrentStatus(StatusFuncType.LoseLifeDefend) && skill != null)
			{
				Status.TriggerLoseLifeDefend(receiverModel.gameObject,ref damage,((AttackDistanceType)skill.AttackDistance).ToString());
			}
		
			//受击者会LOSE LIFE VALUE DEFEND
			if(receiverModel.IsHaveCurrentStatus(StatusFuncType.LoseLifeValueDefend) && skill != null)
			{
				Status.TriggerLoseLifeValueDefend(receiverModel.gameObject,ref damage,((AttackDistanceType)skill.AttackDistance).ToString());
			}
		}

		// Taken now so the code can later tell whether a trigger below pushed the receiver into
		// its death skill during this hit.
		bool isInDeadSkill = receiverCtr.GetCharStateParams().m_IsInDeadSkill;

		//被攻击方死亡的情况下触发的状态
		if(receiverModel.RoleStatus.GetWillHP(damage) <= 0 && !isCanNotDead && !receiverChar.name.Contains ("_Goust"))
		{
			if(receiverModel.IsHaveCurrentStatus(StatusFuncType.DeadDamage))
			{
				List<object> valueList = new List<object> ();
				valueList.Add (damage);
				if(receiverModel.IsHaveCurrentStatus(StatusFuncType.DeadDamage))
				{
					Status.TriggerStatus(StatusFuncType.DeadDamage,receiverChar,receiverChar,valueList);
				}
			}

			if(receiverModel.IsHaveCurrentStatus(StatusFuncType.DeadOffset))
			{
				damage = 0;
			}
			else if(receiverModel.IsHaveCurrentStatus(StatusFuncType.DeadTagger))
			{
				List<object> valueList = new List<object> ();
				valueList.Add (damage);
				if(receiverModel.IsHaveCurrentStatus(StatusFuncType.DeadTagger))
				{
					Status.TriggerStatus(StatusFuncType.DeadTagger,receiverChar,receiverChar,valueList);
				}
			}
		}
		//被攻击方死亡的情况下触发的状态------------
		if (damage == 0) {
			return;
		}

		//攻击方Hit状态         不做具体的成功与否的状态的判断
		if((launcherModel.IsHaveCurrentStatus(StatusFuncType.HitTagger) || launcherModel.IsHaveCurrentStatus(StatusFuncType.ComboHitTrigger)))
		{
			// ComboHitTrigger fires 1 + comboCount times, so comboCount 2 gives three calls.
			// HitTagger fires once, on the part when one was hit.
			int hitCount = 1 + comboCount;
			List<object> valueList = new List<object> ();
			valueList.Add (skillID);
			valueList.Add (((StatusFuncType)StatusFuncType.ComboCount).ToString());
			//套用替身
			if(partCtr != null)
			{
				Status.TriggerStatus(StatusFuncType.HitTagger,launcher,partCtr.gameObject,valueList);
			}
			else
			{
				Status.TriggerStatus(StatusFuncType.HitTagger,launcher,receiverChar,valueList);
			}

			// Repeated combo triggering is skipped when IsTriggerCombo is false and for the two
			// listed skill IDs.
			if(IsTriggerCombo && skillID != 16838 && skillID != 16857)
				while(hitCount > 0)
			{
				hitCount--;
				Status.TriggerStatus(StatusFuncType.ComboHitTrigger,launcher,receiverChar,valueList);
			}
			
		}

		//受击状态
		if (receiverModel.IsHaveCurrentStatus (StatusFuncType.GetHitTrigger)) 
		{
			Status.TriggerStatus(StatusFuncType.GetHitTrigger,launcher,receiverChar,null);
		}

		//受击者最大伤害
		if(receiverModel.IsHaveCurrentStatus(StatusFuncType.MaxDamage))
		{
			// MaxDamage is applied again after the hit triggers, so the negated cap value is what
			// reaches AddCurHP.
			damage = -Status.GetMaxDamage(receiverModel.gameObject,launcher);
		}

		//攻击者连跳状态
		if (launcherModel.IsHaveCurrentStatus (StatusFuncType.ContinueJump)) 
		{
			// ContinueJump is granted only while the launcher has jumps left and the status
			// matches this skill.
			if(launcher.GetComponent<CharCtr> ().GetCharStateParams ().m_JumpTimes > 0)
			{
				if(Status.IsTriggerStatusBySkillID(launcher,StatusFuncType.ContinueJump,skillID))
				{
					launcher.GetComponent<CharCtr> ().GetCharStateParams ().m_IsContinueJump = true;
				}
			}
		}

		//动量加款·
		Status.TriggerMoveAddStatus (launcher);

		// realDamage keeps the damage before the -1 override below. Achievements, the red flash
		// and floating numbers use it.
		int realDamage = damage;

		if (!isInDeadSkill && receiverCtr.GetCharStateParams ().m_IsInDeadSkill) 
		{
			// If a trigger during this hit started the receiver's death skill, only -1 is applied.
			damage = -1;
		}

		if(isInDeadSkill)
		{
			realDamage = damage;
		}

		if(isCanNotDead)
		{
			// With lowestLifePer 0.1 and LifeLimit 1000, any HP at or below 100 after the hit is
			// set to exactly 100.
			receiverModel.RoleStatus.AddCurHP (damage);
			if(receiverModel.RoleStatus.CurHP <= receiverModel.RoleStatus.FightAttribute.LifeLimit * lowestLifePer)
			{
				receiverModel.RoleStatus.CurHP = (int)(receiverModel.RoleStatus.FightAttribute.LifeLimit * lowestLifePer);
			}
		}
		else
		{
			receiverModel.RoleStatus.AddCurHP (damage);
		}

        if(launcher == LPlayerStatus.GetCurrentPlayer())
        {
			// Achievements and the hurt check get the magnitude or raw value of realDamage, not
			// the damage actually applied.
			LAchievement.DoAchievement(AchievementType.OneHurt,Mathf.Abs(realDamage));
			LPlayerStatus.S5HurtCheck(realDamage);
        }    

		// A receiver in its death skill is held at 1 HP, so the death-skill branch below handles
		// it instead of a normal death.
		if (receiverModel.RoleStatus.CurHP <= 0 && receiverCtr.GetCharStateParams().m_IsInDeadSkill)
		{
			receiverModel.RoleStatus.CurHP = 1;
		}

		// Kill triggers fire on real death and also while in the death skill. The tolerance-based
		// variant runs only when a non-empty list of all receivers was passed in.
		if(receiverModel.RoleStatus.CurHP <= 0 || receiverCtr.GetCharStateParams().m_IsInDeadSkill)
		{
			Status.TriggerKillEnemy(launcher);
			if(allReceviers != null && allReceviers.Count > 0)
			{
				Status.TriggerKillEnemyBaseOnTorlence(launcher,receiverModel.gameObject,allReceviers);
			}
		}

		/////////////////////  计算伤害 计算完成 //////////////////////////////
		if (receiverModel.RoleStatus.CurHP <= 0) {
			//判断被攻击方的死亡方向
			Vector3 hit_Direction = Vector3.Normalize (receiverChar.transform.position - launcher.transform.position);
			// The death push points from launcher to receiver, tilted up by 0.5 before CharDead
			// applies force 1000.
			hit_Direction += new Vector3(0,0.5f,0);

			//被击死亡
			if(!receiverCtr.GetCharStateParams().m_IsInDeadSkill && !receiverCtr.GetCharStateParams().m_IsSlingCatch)
			{
				// A receiver in its death skill or held by a sling catch does not die here. A
				// sling catch only marks m_IsSlingCatchDead.
				receiverCtr.CharDead (launcher, hit_Direction,1000);
			}

			if(receiverCtr.GetCharStateParams ().m_IsSlingCatch)
			{
				receiverCtr.GetCharStateParams().m_IsSlingCatchDead = true;
			}
		}

		//攻击方死亡
		if (launcherModel.RoleStatus.CurHP <= 0) {
			// The launcher's HP is checked after the hit too, and at or below zero it dies with no
			// push.
			launcher.GetComponent<CharCtr>().CharDead(launcher,Vector3.zero,0);
		}

        ///////////////////////  Hit处理 //////////////////////////  
		if (receiverModel.RoleStatus.CurHP >= 0) {
			if(partCtr != null)
			{
				Sound.PlaySoundByTag(parTempStr[0], attMaterialType, partCtr.CharPartEntity.MaterialType, recCharObj, volumeRatio, "SoundClips/HitSound/");
			}
			else
			{
				Sound.PlaySoundByTag(parTempStr[0], attMaterialType, ((ArmorType)receiverCtr.roleEntity.FightAttribute.ArmorType).ToString(), recCharObj, volumeRatio, "SoundClips/HitSound/");
			}
		}

		// OnBeHit runs for every hit that gets this far, whatever happens with effects below.
		receiverCtr.OnBeHit();
		Vector3 effectPoint = Vector3.zero; 

		ERoleBaseAttributeList roleBaseByName = LObjectIndex.GetRoleBaseAttributeByRoleName(receiverCtr.m_RoleName);

		// In Default mode a ray is cast from the launcher's collider middle toward the receiver,
		// as far as the receiver's middle, on layer mask 4352. The last hit on the struck object
		// is used as the effect point.
		if (parTempStr[1] == "Default") {
		//特效
			Vector3 launchMid = AreaDetectionCtr.GetColliderMiddle (launcher);
			Vector3 launchPosition;
			if(recCharObj.transform.position.x - launcher.transform.position.x >= 0f)
			{
				launchPosition = launchMid;
			}
			else
			{
				launchPosition = launchMid;
			}
			
			Vector3 receiverMiddle = AreaDetectionCtr.GetColliderMiddle (recCharObj);
			Vector3 direction = Vector3.Normalize (recCharObj.transform.position - launcher.transform.position);
			
			RaycastHit[] hits = new RaycastHit[0];
			Ray ray = new Ray();
			ray.direction = direction;
			ray.origin = launchPosition;
			hits = Physics.RaycastAll(launchPosition,direction, Vector3.Distance(launchPosition,receiverMiddle), 4352);
			
			Debug.DrawLine(launchPosition,receiverMiddle);
			
			for(int i = 0 ; i < hits.Length; i++)
			{
				if(hits[i].collider.gameObject == recCharObj)
				{
					effectPoint = hits[i].point;
				}
			}

			// Vector3.zero means no ray hit was found, so a genuine hit at the world origin also
			// falls back to the collider middle.
			if(effectPoint == Vector3.zero)
			{
				effectPoint = AreaDetectionCtr.GetColliderMiddle(recCharObj);
			}

			Vector3 offectSet = Vector3.zero;
			effectPoint += offectSet;
			
			Vector3 pos = recCharObj.transform.position - launcher.transform.position;
			bool isRight = true;

			// isRight is true when the receiver is at or to the right of the launcher on x. It
			// sets the facing of the effects.
			if(pos.x < 0)
				isRight = false;
			
			Effect.AutoPlayOnHitEffect(attMaterialType,((ArmorType)receiverModel.RoleStatus.FightAttribute.ArmorType).ToString(),effectPoint,recCharObj,isRight);
			Status.TriggerEquipmentEffect(launcher,recCharObj,effectPoint,isRight);
			//播放死亡攻击几种类型不同的受击
			if(roleBaseByName != null && 
			   roleBaseByName.m_DeadStatusID == 0 && 
			   receiverModel.RoleStatus.CurHP <= 0 && 
			   receiverModel.GetComponent<ReplisomeObj>() == null)
			{
				Effect.AutoPlayOnHitDeadEffect(attMaterialType,((ArmorType)receiverModel.RoleStatus.FightAttribute.ArmorType).ToString(),effectPoint,recCharObj,isRight);
			}
		}
		
		else if(parTempStr[1].Contains("ShootHit<"))
		{
			// For "ShootHit<Name", the text after '<' becomes the effect name. "Default" plays the
			// armour-based hit effect, and any other name plays that effect.
			string[] arrStr = parTempStr[1].Split('<');
			string shootEffectName = string.Empty;
			try{
				shootEffectName = arrStr[1];
			}catch{
				shootEffectName = string.Empty;
				Debug.Log("Gain Shoot Effect name failed!");
			}
			if(ShootArea != null && ShootArea.GetComponent<BoxCollider>() != null)
			{
				BoxCollider box = ShootArea.GetComponent<BoxCollider>();
				// These are half-extents of the box's x size along its z rotation. A 4-wide box at
				// scale 1 and 0° gives width 2 and height 0, so the ray spans the box's position ±
				// (2,0,0).
				float width = box.size.x*0.5f*box.gameObject.transform.lossyScale.x * Mathf.Cos(box.gameObject.transform.localRotation.eulerAngles.z * Mathf.PI/180);
				float height = box.size.x*0.5f*box.gameObject.transform.lossyScale.y * Mathf.Sin(box.gameObject.transform.localRotation.eulerAngles.z * Mathf.PI/180);;
				
				Vector3 start = ShootArea.gameObject.transform.position - new Vector3(width ,height ,0);
				Vector3 end = ShootArea.gameObject.transform.position + new Vector3(width ,height,0);
				
				Vector3 rayStart = start;
				Vector3 rayEnd = end;
				
				// The endpoints are swapped so the ray starts at the end nearer the launcher.
				if(Vector3.Distance(start,launcher.transform.position) > Vector3.Distance(end,launcher.transform.position))
				{
					rayStart = end;
					rayEnd = start;
				}
				
				Vector3 direction = Vector3.Normalize (rayEnd - rayStart);
				
				float distance = Vector3.Distance (rayEnd,rayStart);
				Vector3 pos = recCharObj.transform.position - launcher.transform.position;
				bool isRight = true;
			
				if(pos.x < 0)
					isRight = false;
				
				// Every ray hit on the struck object plays an effect and its equipment effects. If
				// nothing is hit, effectPoint stays zero.
				RaycastHit[] hits = Physics.RaycastAll(rayStart,direction, distance, 4352);
				
				for(int i = 0 ; i < hits.Length; i++)
				{
					if(hits[i].collider.gameObject == recCharObj)
					{
						if(shootEffectName == "Default")
						{
							Effect.AutoPlayOnHitEffect(attMaterialType,((ArmorType)receiverModel.RoleStatus.FightAttribute.ArmorType).ToString(),hits[i].point,recCharObj,isRight);
						}
						else
						{
							Effect.PlayEffectByWorldPos(shootEffectName,hits[i].point,recCharObj,false,isRight);
						}
						effectPoint = hits[i].point;
						Status.TriggerEquipmentEffect(launcher,recCharObj,effectPoint,isRight);
						//播放死亡攻击几种类型不同的受击
						if(roleBaseByName != null && 
						   roleBaseByName.m_DeadStatusID == 0 && 
						   receiverModel.RoleStatus.CurHP <= 0 && 
						   receiverModel.GetComponent<ReplisomeObj>() == null)
						{
							Effect.AutoPlayOnHitDeadEffect(attMaterialType,((ArmorType)receiverModel.RoleStatus.FightAttribute.ArmorType).ToString(),effectPoint,recCharObj,isRight);
						}
					}
				}
			}
		}
		else if(parTempStr[1] == "None")
		{
			// In None mode no effects play. Only a point for the floating number is worked out.
			effectPoint = GetHitPoint(launcher,recCharObj);
		}
		else {
						//特效
			Vector3 launchMid = AreaDetectionCtr.GetColliderMiddle (launcher);
			Vector3 launchPosition;
			if(recCharObj.transform.position.x - launcher.transform.position.x >= 0f)
			{
				launchPosition = launchMid;
			}
			else
			{
				launchPosition = launchMid;
			}
			
			Vector3 receiverMiddle = AreaDetectionCtr.GetColliderMiddle (recCharObj);
			Vector3 direction = Vector3.Normalize (recCharObj.transform.position - launcher.transform.position);
			
			RaycastHit[] hits = new RaycastHit[0];
			Ray ray = new Ray();
			ray.direction = direction;
			ray.origin = launchPosition;
			hits = Physics.RaycastAll(launchPosition,direction, Vector3.Distance(launchPosition,receiverMiddle), 4352);
			
			Debug.DrawLine(launchPosition,receiverMiddle);
			
			for(int i = 0 ; i < hits.Length; i++)
			{
				if(hits[i].collider.gameObject == recCharObj)
				{
					effectPoint = hits[i].point;
				}
			}
			
			if(effectPoint == Vector3.zero)
			{
				effectPoint = AreaDetectionCtr.GetColliderMiddle(recCharObj);
			}
			
			Vector3 offectSet = Vector3.zero;
			effectPoint += offectSet;
			
			Vector3 pos = recCharObj.transform.position - launcher.transform.position;
			bool isRight = true;
			
			if(pos.x < 0)
				isRight = false;
			
			// Any other second part of specify is taken as an effect name and played at the
			// ray-cast point.
			Effect.PlayEffectByWorldPos(parTempStr[1],effectPoint,recCharObj, true, isRight);
			Status.TriggerEquipmentEffect(launcher,recCharObj,effectPoint,isRight);
			//播放死亡攻击几种类型不同的受击
			if(roleBaseByName != null && 
			   roleBaseByName.m_DeadStatusID == 0 && 
			   receiverModel.RoleStatus.CurHP <= 0 && 
			   receiverModel.GetComponent<ReplisomeObj>() == null)
			{
				Effect.AutoPlayOnHitDeadEffect(attMaterialType,((ArmorType)receiverModel.RoleStatus.FightAttribute.ArmorType).ToString(),effectPoint,recCharObj,isRight);
			}
		}

		if (receiverChar.tag == "Player" && receiverChar.GetComponent<ReplisomeObj>() == null) {	
			GameObject redObj = GameObject.Find("HpChangeRedPicture");
			//*重置发红线渲染参数
			int currHp = receiverModel.RoleStatus.CurHP;//当前里电量
			int damageHp = System.Math.Abs(realDamage);//伤害电量(受到伤害值)
			// The red screen overlay turns fully opaque when ten times the hit reaches the
			// remaining HP. For example, 60 damage against 500 HP gives 600 ≥ 500.
			int newHp = damageHp * 10;
			if(newHp >= currHp)
			{
				redObj.GetComponent<UISprite>().alpha = 1f;
				redObj.GetComponent<HpChangeRedPictureCtr>().uesbool = true;
			}

			//受伤UI闪烁
			float currHpcount = receiverModel.RoleStatus.CurHP;//当前血量
			float allHpcount = receiverModel.RoleStatus.FightAttribute.LifeLimit;//总血量
			float currHpper = currHpcount/allHpcount;
			GameObject hpBarPanel = GameObject.Find("HPBarPanel");

			// The HP bar flash restarts only while more than 30% of LifeLimit remains.
			if(currHpper > 0.3f && hpBarPanel != null)
			{
				hpBarPanel.GetComponent<HpUIChange>().oneSFlashBool = true;
				hpBarPanel.GetComponent<HpUIChange>().oneSFlashTime = 0;
			}

			//血条标响(不可边)
			GameObject YincangAndXian = UIGlobCtr.Instance.gameObject.transform.GetChild(1).GetChild(9).GetChild(0).gameObject;
			// The colour and alpha tweens on that fixed child path of the global UI restart from
			// the beginning on every player hit.
			YincangAndXian.GetComponent<TweenColor>().ResetToBeginning();
			YincangAndXian.GetComponent<TweenColor>().enabled = true;
			YincangAndXian.GetComponent<TweenAlpha>().ResetToBeginning();
			YincangAndXian.GetComponent<TweenAlpha>().enabled = true;

		}
		else if(receiverChar.tag != "Player" && receiverChar.tag != "Boss"){
			
			//敌人血量1
			float currHpcount = receiverModel.RoleStatus.CurHP;//当前血量
			float allHpcount  = receiverModel.RoleStatus.FightAttribute.LifeLimit;//总血量
			string receiverstr = receiverChar.name;
			if(receiverCtr.GetCharStateParams().m_IsDead || receiverCtr.GetCharStateParams().m_IsInDeadSkill)
			{
				currHpcount = 0;
			}
			
			if(LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.VisiableEneymeHP))
			{
				EnemyHpUi(currHpcount,allHpcount,receiverstr,receiverChar);
			}
		}


		//los显示部分
		if (recCharObj.GetComponent<CharPartCtr>() != null) {
			if(!temIsPartHp)
			{
				HpFaceOnPosition(1, effectPoint, realDamage);
			}
			else if(temIsPartHp)
			{
				HpFaceOnPosition(2, effectPoint, realDamage);
			}
			if(isClearCombaCount)
			{
				Status.ClearCurrentStatusFuncEventList(StatusFuncType.ComboCount,receiverChar);
			}
			else if(IsTriggerCombo && !receiverCtr.m_IsInvisiableShader)
				ComboPoints(Status.GetCharComboCount(receiverChar),recCharObj,Status.GetCharComboValidTime(receiverChar));
		} 
		else
		{
			if(!temIsPartHp)
			{
				HpFace (1, hurtPoint, realDamage ,receiverChar.tag == "Player"?true:false);
			}
			else if(temIsPartHp)
			{
				HpFace (2, hurtPoint, realDamage ,receiverChar.tag == "Player"?true:false);
			}

			if(isClearCombaCount)
			{
				Status.ClearCurrentStatusFuncEventList(StatusFuncType.ComboCount,receiverChar);
			}
			else if(IsTriggerCombo && !receiverCtr.m_IsInvisiableShader)
				ComboPoints(Status.GetCharComboCount(receiverChar),receiverChar,Status.GetCharComboValidTime(receiverChar));
		}

		// On the last hit of a skill, the enemy bar is refreshed again for roles whose type is not
		// Boss.
		if (isLast && receiverChar.tag != "Player" && receiverChar.tag != "Boss") 
		{
			Assets.Scripts.Model.Entity.ERole role = LObjectIndex.GetRoleByRoleName(receiverCtr.m_RoleName);

			//取得BOSSす
			if(role != null && role.Type != CharType.Boss)
			{
				float currHpcount = receiverModel.RoleStatus.CurHP;//当前血量
				float allHpcount = receiverModel.RoleStatus.FightAttribute.LifeLimit;//总血量
				string receiverstr = receiverChar.name;
				if(receiverCtr.GetCharStateParams().m_IsDead || receiverCtr.GetCharStateParams().m_IsInDeadSkill)
				{
					currHpcount = 0;
				}
				
				if(LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.VisiableEneymeHP))
				{
					EnemyHpUi(currHpcount,allHpcount,receiverstr,receiverChar);
				}
			}
		}

		if(launcher == LPlayerStatus.GetCurrentPlayer())
		{
			// The skill ID, receiver model and controller go to three player task sweeps for skill
			// hits.
			TaskContext skillHitContext = new TaskContext();
			skillHitContext.SetParamsValue("skillid",skillID);
			skillHitContext.SetParamsValue("enemyModel",receiverModel);
			skillHitContext.SetParamsValue("enemyChar",receiverCtr);

			LPlayerTaskStatus.TaskExcuteSweep(skillHitContext,TaskExcuteType.PlayerUseSkillHit);
			LPlayerTaskStatus.TaskExcuteSweep(skillHitContext,TaskExcuteType.PlayerUseSkillHitWithTargetState);
			LPlayerTaskStatus.TaskExcuteSweep(skillHitContext,TaskExcuteType.PlayerUseSkillHitWithTargetDown);
		}

		if(receiverChar == LPlayerStatus.GetCurrentPlayer())
		{
			// A hit on the current player clears progress on the timed no-damage task.
			TaskContext cleanTaskContext = new TaskContext();
			LPlayerTaskStatus.TaskExcuteClearSweep(cleanTaskContext,TaskExcuteType.PlayerNotHurtWithTime);
		}
	}
}
