/*
 * Drives a character's forced motion, jump landing and death. SetForceMove stores acceleration,
 * distance and duration per axis in the move state, and CancelForceMove zeroes that state plus the
 * matching rigidbody velocity component. CharDead checks the guards, marks the character dead,
 * drops props, records the killer, releases any grasp target and stops all motion. It then
 * schedules CharDeadInvoke about one frame later. CharDeadInvoke runs task sweeps, experience, the
 * corpse, player-death handling, death events and cleanup in separate try blocks, then either
 * turns the object into a caster through ChangeChar or returns it to the pool. DestoryChar is a
 * separate teardown that either expires a LifeTimeCtr or clears effects and pools the object.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using System.Globalization;
using Assets.Scripts;
using Assets.Scripts.Model;
using Lemon;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using EventManager = Assets.Scripts.Model.Logic.EventManager;
using StatManager = Assets.Scripts.Model.StatManager;
// 角色cs脚本主方法
public partial class CharCtr : MonoBehaviour
{
    /// <summary>
    /// Starts a forced move on one axis. Bound, frozen or stopped characters ignore it. Sleeping
    /// characters ignore it unless isStopSleepTime is true. When a is non-zero, the caller's t is
    /// replaced by the time needed to cover the distance.
    /// </summary>
    public void SetForceMove(float distance, float a, float t, bool addGravity, CharForceMoveType moveType, bool isDisable = false,bool isStopSleepTime=false)
    {
    	// 正在震击或冰冻时，不执行
        if (m_CharStatesParams.m_bLastFreamBound || m_CharStatesParams.bLastFreamFrozen || m_CharStatesParams.bLastFreamStop) return;
        // The flag is written before the sleep check, so it stays in state for later frames even
        // when this call returns early.
        m_CharStatesParams.m_StopSleepTime = isStopSleepTime;
        if (m_CharStatesParams.m_bSleepStatus&&!m_CharStatesParams.m_StopSleepTime) return;
        // The sign is forced non-positive whatever the caller passes, and the time formula below
        // uses only magnitudes.
        a = -Mathf.Abs(a);
        if (moveType == CharForceMoveType.X)
        {//正在移动状态再X方向强制移动
            // Objects named with "_Goust" need an active ReplisomeObj. Without one the move is
            // dropped, and for types 1, 2 and 4 it is also dropped while IsCanMove is false.
            if (this.gameObject.name.Contains("_Goust"))
            {
                ReplisomeObj comp = this.gameObject.GetComponent<ReplisomeObj>();
                if (comp != null && comp.gameObject.activeInHierarchy)
                {
                    int rType = comp.ReplisomeType;
                    if (rType == 1 || rType == 2 || rType == 4)
                    {
                        if (!comp.IsCanMove) return;
                    }
                }
                else
                {
                    return;
                }
            }

            // Solves distance = 0.5·|a|·t² for t. For example, distance 4 and a -8 give t = sqrt(4
            // / 4) = 1.
            if (a != 0) t = Mathf.Sqrt(Mathf.Abs(distance) / (Mathf.Abs(a) * 0.5f));
            GetCharStateParams().MoveState.AddG = addGravity;
            GetCharStateParams().MoveState.MoveXA = a;
            GetCharStateParams().MoveState.MoveXDistance = distance;
            GetCharStateParams().MoveState.MoveXTime = t;
            // The raw time keeps the starting duration, while MoveXTime is the copy that counts
            // down elsewhere.
            GetCharStateParams().MoveState.MoveXRawTime = t;
            // On X the disable flag is always overwritten, so passing false clears an earlier
            // disable. The Y branch only ever sets it to true.
            GetCharStateParams().m_IsDisable = isDisable;
            if (isDisable)
            {
                GetCharStateParams().m_DisableLastTime = t;
                GetCharStateParams().m_IsDisable = isDisable;
            }
        }
        else if (moveType == CharForceMoveType.Y)
        {//正在移动状态再Y方向强制移动
            // Same timing formula as the X branch, but the Y branch has no gravity flag and no
            // "_Goust" check.
            if (a != 0) t = Mathf.Sqrt(Mathf.Abs(distance) / (Mathf.Abs(a) * 0.5f));
            GetCharStateParams().MoveState.MoveYA = a;
            GetCharStateParams().MoveState.MoveYDistance = distance;
            GetCharStateParams().MoveState.MoveYTime = t;
            GetCharStateParams().MoveState.MoveYRawTime = t;
            if (isDisable)
            {
                GetCharStateParams().m_DisableLastTime = t;
                GetCharStateParams().m_IsDisable = isDisable;
            }
        }
    }

    /// <summary>
    /// Cancels one or both axes, but only where HaveMoveXState or HaveMoveYState reports an active
    /// move. Each cancelled axis also clears the disable timer and zeroes only its own rigidbody
    /// velocity component, so motion on the other axes carries on.
    /// </summary>
    public void CancelForceMove(bool IsCancelX = true, bool IsCancelY = true)
    {
        if (IsCancelX && GetCharStateParams().MoveState.HaveMoveXState())
        {
            // The gravity flag is set only by the X branch of SetForceMove, so only the X cancel
            // resets it.
            GetCharStateParams().MoveState.AddG = false;
            GetCharStateParams().MoveState.MoveXA = 0;
            GetCharStateParams().MoveState.MoveXDistance = 0;
            GetCharStateParams().MoveState.MoveXTime = 0;
            GetCharStateParams().MoveState.MoveXRawTime = 0;
            GetCharStateParams().m_DisableLastTime = 0;
            var rigidbody = gameObject.GetComponent<Rigidbody>();
            rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, rigidbody.velocity.z);
        }
        if (IsCancelY && GetCharStateParams().MoveState.HaveMoveYState())
        {
            GetCharStateParams().MoveState.MoveYA = 0;
            GetCharStateParams().MoveState.MoveYDistance = 0;
            GetCharStateParams().MoveState.MoveYTime = 0;
            GetCharStateParams().MoveState.MoveYRawTime = 0;
            GetCharStateParams().m_DisableLastTime = 0;
            var rigidbody = gameObject.GetComponent<Rigidbody>();
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
        }
    }

    /// <summary>
    /// Records the jump flag and count. Extra work happens only on landing, meaning not jumping
    /// with zero jumps. It also returns early, without resetting m_IsContinueJump, when the
    /// Animator or CharSkillCtr is missing.
    /// </summary>
    public void SetJumpState(bool InJumpping = false, int JumpTimes = 0)
    {
        m_CharStatesParams.m_InJumpping = InJumpping;
        m_CharStatesParams.m_JumpTimes = JumpTimes;
        if (!InJumpping && JumpTimes == 0)
        {
            Animator animator = gameObject.GetComponent<Animator>();
            if (animator == null)
            {
                Debug.Log("Find Animator Faild in gameobject: " + gameObject.name);
                return;
            }
            CharSkillCtr charSkillCtr = gameObject.GetComponent<CharSkillCtr>();
            if (charSkillCtr == null)
            {
                Debug.Log("Find CharSkillCtr Faild in gameobject: " + gameObject.name);
                return;
            }

            // Only a non-NPC without a ReplisomeObj ends its skill here on landing. It does so
            // only when the current clip is a "CS_" clip that is not already an "_End" clip.
            if (m_CharStatesParams.m_InSkill)
            {
                if (tag.CompareTo("NPC") != 0 && this.GetComponent<ReplisomeObj>() == null)
                {//在技能状态 则根据不同动作结束技能
                    String currclip = GetCurrentPlayingAnimationClip();
                    if (currclip.Contains("CS_") && !currclip.Contains("_End"))
                    {
                        // Jumps straight to the clip named with the "_End" suffix. For example,
                        // "CS_Jump" becomes "CS_Jump_End" before the skill is closed.
                        currclip = currclip + "_End";
                        animator.Play(currclip, 0);
                        charSkillCtr.OnSkillEnds(null, false, false);
                    }
                }
            }//在技能状态 则根据不同动作结束技能
            else if (!animator.GetCurrentAnimatorStateInfo(0).IsName("FloatKnockdown"))
            {
                if (m_CharStatesParams.m_IsMoving)
                {
                    charSkillCtr.OnSkillEnds(null, false, false);
                }
                else
                {
                    charSkillCtr.OnSkillEnds(null, false, false);
                }
            }
            else//玩家击飞空中状态结束后，强制向地面掉落准备执行倒地
            {
                // A character landing from FloatKnockdown gets a disable instead of a skill end.
                SkillEventsAct.AddDisableToChar(gameObject, 1);
            }
            m_CharStatesParams.m_IsContinueJump = false;
        }
    }

    /// <summary>
    /// Entry point for death. It does nothing if a dead skill name is set or the character is
    /// already dead, so repeated hits cannot run the death sequence twice.
    /// </summary>
    public void CharDead(GameObject attacker, Vector3 ForceDir = default(Vector3), int Force = 0, bool isForce = true)
    {
        if (!string.IsNullOrEmpty(GetCharStateParams().m_DeadSkill))
        {
            return;
        }
        if (GetCharStateParams().m_IsDead)
        {
            return;
        }
        try
        {
            // The BossOracleS boss never dies while it has a LifeConnectionCtr. On the first
            // lethal call it plays CS_BossOracleS_5 instead of dying and sets
            // m_IsExcuteSpecialDeadSkill. Later calls are ignored while that clip or its "_End"
            // clip plays, and it dies only once both have finished.
            if (this.gameObject.name.Contains("BossOracleS"))//多阶段boss的死亡需特殊处理
            {
                if (this.gameObject.GetComponent<LifeConnectionCtr>() != null)
                {
                    return;
                }
                if (!this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CS_BossOracleS_5") && !GetCharStateParams().m_IsExcuteSpecialDeadSkill)//第一次替身
                {
                    GetCharStateParams().m_IsExcuteSpecialDeadSkill = true;
                    this.gameObject.GetComponent<Animator>().Play("CS_BossOracleS_5", 0, 0f);//播放死亡特殊动画替身
                    // The pending dead status has its remaining time zeroed and its id cleared, so
                    // it is not looked up again.
                    if (GetCharStateParams().m_DeadStatus > 0)
                    {
                        CharStatusRes deadStatus = Status.GetStatus(this.gameObject, GetCharStateParams().m_DeadStatus);
                        if (deadStatus != null)
                        {
                            deadStatus.m_CurLastTime = 0f;
                        }
                        GetCharStateParams().m_DeadStatus = 0;
                    }
                    return;
                }
                else if (GetCharStateParams().m_IsExcuteSpecialDeadSkill)
                {
                    if (this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CS_BossOracleS_5") ||
       this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CS_BossOracleS_5_End"))
                    {
                        return;
                    }
                }
            }
            // The dead flag and zero HP are set before the rest of the work. A later exception
            // still leaves the character counted as dead.
            GetCharStateParams().m_IsDead = true;
            GetComponent<CharInstanceModel>().RoleStatus.CurHP = 0;
            if (GetCharStateParams().m_DeadStatus > 0)
            {
                CharStatusRes deadStatus = Status.GetStatus(this.gameObject, GetCharStateParams().m_DeadStatus);
                if (deadStatus != null)
                {
                    deadStatus.m_CurLastTime = 0f;
                }
                GetCharStateParams().m_DeadStatus = 0;
            }
            //非负面角色且不在DLC关卡时掉落道具
            if (!IsNetherImp && !LMapStatus.IsInDlcLevel)
            {
                LPlayerStatus.DropProps(this.gameObject, GetComponent<CharInstanceModel>().RoleStatus);
            }


            // The killer and the force flag are kept in fields because CharDeadInvoke reads them a
            // frame later for task sweeps, corpse impulse and facing.
            Killer = attacker;
            isKillForce = isForce;
            Status.TriggerStatisticsKillCharByCamp(Killer, this.gameObject);	//boss通过阵营统计
            // While grasping a target, finds the grasp-end event to release it. The search scans
            // this role's "CS_" skills, splits each comma-separated EventID list, skips empty
            // entries, and stops at the first id that is a GraspTheCastEnd model event. For
            // example, "12,,40" skips the blank entry and picks 40 if 40 is such an event.
            if (GraspTheCastTarget != null)
            {
                List<ESkills> skillList = Assets.Scripts.Model.Logic.LBase.ListAll<ESkills>().Where((s) => { return s.CharName == GetRealRoleName() && s.ClipName.Contains("CS_"); }).ToList();
                List<int> eventList = Assets.Scripts.Model.Logic.LBase.ListAll<EModelEvents>()
                    .Where((e) => { return e.Paramet1 == ParmaEventType.GraspTheCastEnd.ToString(); }).Select((s) => { return s.ID; }).ToList();
                int eventId = 0;
                foreach (var item in skillList)
                {
                    if (!string.IsNullOrEmpty(item.EventID))
                    {
                        var strlist = item.EventID.Split(',');
                        foreach (var str in strlist)
                        {
                            if (string.IsNullOrEmpty(str))
                            {
                                continue;
                            }
                            // int.Parse throws on non-numeric text. That exception is caught
                            // below, skipping the rest of the block, including CancelForceMove.
                            int number = int.Parse(str);
                            if (eventList.Contains(number))
                            {
                                eventId = number;
                                break;
                            }
                        }
                    }
                    if (eventId != 0)
                    {
                        break;
                    }
                }
                if (eventId > 0)
                {
                    EModelEvents modelEvent = Assets.Scripts.Model.Logic.LBase.Get<EModelEvents>(eventId);
                    if (modelEvent != null)
                    {
                        float time = 0f;
                        string decalaName = "None";
                        bool IsGrasp = false;
                        // Optional parameters fall back to time 0, decal "None" and grasp false
                        // when their columns are empty. Paramet2 to Paramet4 are required and are
                        // parsed with the invariant culture.
                        if (!string.IsNullOrEmpty(modelEvent.Paramet6))
                        {
                            time = float.Parse(modelEvent.Paramet6, CultureInfo.InvariantCulture);
                        }
                        if (!string.IsNullOrEmpty(modelEvent.Paramet7))
                        {
                            decalaName = modelEvent.Paramet7;
                        }
                        if (!string.IsNullOrEmpty(modelEvent.Paramet8))
                        {
                            IsGrasp = bool.Parse(modelEvent.Paramet8);
                        }
                        GraspTheCastEnd(this.gameObject, modelEvent.Paramet5, int.Parse(modelEvent.Paramet2), float.Parse(modelEvent.Paramet3, CultureInfo.InvariantCulture), float.Parse(modelEvent.Paramet4, CultureInfo.InvariantCulture), time,
                            decalaName, IsGrasp);
                    }
                    else
                    {
                        // When the event row cannot be loaded, the grasped target is sent back to
                        // StandBy and released with empty parameters.
                        GraspTheCastTarget.GetComponent<Animator>().Play("StandBy");
                        GraspTheCastEnd(this.gameObject, string.Empty, 0, 0, 0);
                    }
                }
            }
            // Forced motion is cleared first, then all velocity, so the body stops where it died.
            CancelForceMove();
            GetComponent<Rigidbody>().velocity = Vector3.zero;

        }
        catch (Exception ex)
        {
            Debug.Log("CharDead:" + ex.Message + " " + ex.StackTrace);
        }
        // Scheduled outside the try block, so the follow-up runs even if the death handling above
        // threw. The Time.deltaTime delay puts it roughly one frame later.
        Invoke("CharDeadInvoke", Time.deltaTime);
    }
	
	// 角色变化时执行的方法
    public void ChangeChar()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        GetComponent<Collider>().enabled = false;
        GetComponent<CharCtr>().enabled = true;
        GetComponent<CharCtr>().IsStatic = true;
        if (GetComponent<PlayerController>() != null)
        {
            Destroy(GetComponent<PlayerController>());
        }
        if (GetComponent<AIContorller>() != null)
        {
            Destroy(GetComponent<AIContorller>());
        }
        if (GetComponent<BoosHpCtr>() != null)
        {
            Destroy(GetComponent<BoosHpCtr>());
        }
        if (GetComponent<LifeTimeCtr>() == null)
        {
            transform.gameObject.AddComponent<LifeTimeCtr>();
        }
        if (GetComponent<CharActionCallBacks>() != null)
        {
            Destroy(GetComponent<CharActionCallBacks>());
        }
        if (GetComponent<CheckObjectTip>() != null)
        {
            Destroy(GetComponent<CheckObjectTip>());
        }
        // AddComponent above takes effect at once, so this lookup finds the component even on a
        // fresh add.
        GetComponent<LifeTimeCtr>().m_LifeTime = 100f;
        name += "_Caster";
        // The role status name is kept in step with the new GameObject name.
        GetComponent<CharInstanceModel>().RoleStatus.Name = name;
        Status.ClearAllDebuffer(gameObject);
    }

    /// <summary>
    /// Deferred second half of death. Each stage sits in its own try block, so one failing stage is
    /// only logged and the later stages still run. A "_Goust" object returns early and is never
    /// pooled here.
    /// </summary>
    void CharDeadInvoke()
    {
        try
        {
            if (gameObject.GetComponent<ObjStatus>() != null)
            {
                gameObject.GetComponent<ObjStatus>().Die();
            }
            // The death sound clip name is the role name plus "_Dead".
            Sound.PlaySoundEffect(m_RoleName + "_Dead", transform.position, true, "SoundClips/", 1.0f, 0f);
            TaskContext context = new TaskContext();
            context.SetParamsValue("bekilled", gameObject);
            context.SetParamsValue("enemyModel",this.GetComponent<CharInstanceModel>());
            context.SetParamsValue(TaskExcuteType.KillMonster.ToString(), m_RoleName);
            // Every death counts toward KillMonster tasks. The two player-kill task types are
            // swept only when the stored killer is the current player.
            LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.KillMonster);
            if (Killer == LPlayerStatus.GetCurrentPlayer())
            {
                LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.PlayerKillWithTargetState);
                LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.PlayerKillWithTimeAndNum);
            }
        }
        catch (Exception ex)
        {
            Debug.Log("任务成就的处理 出错:" + ex.StackTrace);
        }
        try
        {
            gameObject.GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);
        }
        catch (Exception ex)
        {
            Debug.Log("结束技能 出错:" + ex.StackTrace);
        }
        try
        {
            // Only NPC deaths outside DLC levels record the illustrated id and grant the role's
            // DeadExperience to the current player. IsNetherImp characters grant 0 experience.
            if (gameObject.tag == "NPC" && !LMapStatus.IsInDlcLevel)
            {
                var id = gameObject.GetComponent<CharInstanceModel>().RoleStatus.RoleID;
                var roleEntity = LBase.Get<ERole>(id);
                GameObject player = GameObject.Find(LPlayerStatus.CurrentPlayer);
                LPlayerStatus.GetCurrentPlayerStatus().KilledCharIllustratedList.Add(roleEntity.IllustratedID);

                var exp = roleEntity.DeadExperience;
                if (IsNetherImp)
                {
                    exp = 0;
                }

                // When ChangeExp reports true, the level-up effect for the current language is
                // attached to the gate camera at its origin. A prompt sound then plays through a
                // UISoundCtr on UIMissionsName, which is added if it is missing.
                if (LPlayerStatus.ChangeExp(player.name, exp, player.GetComponent<CharInstanceModel>()))
                {
                    var levelUpEffect = Effect.PlayEffectByWorldPos("NewUpgrade_" + LGame.CurrentLanguage, Vector3.zero, null);
                    levelUpEffect.transform.parent = LWeather.GetGateCamera().transform;
                    levelUpEffect.transform.localPosition = Vector3.zero;
                    GameObject missionName = GameObject.Find("UIMissionsName");
                    UISoundCtr UIsound = missionName.gameObject.GetComponent<UISoundCtr>();
                    if (UIsound == null)
                    {
                        UIsound = missionName.gameObject.AddComponent<UISoundCtr>();
                    }
                    UIsound.PlayUISoundClip("Prompt_Levelup");
                }
            }
            // A "_Goust" death only sets its ReplisomeObj lifetime to 0 and leaves the whole
            // method, skipping the corpse, events, cleanup and pooling.
            if (gameObject.name.Contains("_Goust"))
            {
                gameObject.GetComponent<ReplisomeObj>().LifeTime = 0f;
                return;
            }
            // Restores the skinned mesh if the character died while the invisibility shader was
            // active.
            if (m_CharStatesParams.m_InvisiableShaderTime > 0)
            {
                m_CharStatesParams.m_InvisiableShaderTime = 0;
                this.VisiableSkinnedMesh();
            }
        }
        catch (Exception ex)
        {
            Debug.Log("经验值获得 出错:" + ex.StackTrace);
        }
        try
        {
            GameObject obj = null;

            // Spawns the corpse prefab for this role, or "CharDefaultDead" when that prefab is not
            // found. It is detached, placed at the character's pose and given unit scale.
            obj = LMapStatus.CreateObj(LMapStatus.GetCurrentGateController(), m_CharDeadPrefabName);
            if (obj == null)
            {
                Debug.Log("not find char dead prefabs :" + m_CharDeadPrefabName);
                obj = LMapStatus.CreateObj(LMapStatus.GetCurrentGateController(), "CharDefaultDead");
            }
            if (obj != null)
            {
                ERoleBaseAttributeList roleBaseAttribute = null;
                obj.transform.parent = null;
                obj.SetActive(true);
                obj.transform.position = transform.position;
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.transform.rotation = transform.rotation;

                // Copies the bone transforms so the corpse starts in the same pose the character
                // died in.
                CopySkeletonPosition(gameObject, obj);

                if (obj.GetComponent<DeadBodyCtr>() == null)
                    obj.AddComponent<DeadBodyCtr>();

                //死亡刀砍 分部死亡的特效

                roleBaseAttribute = LObjectIndex.GetRoleBaseAttributeByRoleName(m_RoleName);

                // The blade death effect plays only for roles whose base attributes have no
                // special dead status and whose armor type is Body.
                if (roleBaseAttribute != null && roleBaseAttribute.m_DeadStatusID == 0)//无特殊死亡的敌人采用原本的刀砍死亡
                {
                    if (model != null && model.RoleStatus.FightAttribute.ArmorType == ArmorType.Body)
                    {
                        Effect.PlayEffectByBindObj("DeadBladeToBody_Spine2", obj, true);
                    }
                }


            }

            Transform pelvis = null;
            if (obj != null &&obj.transform.Find("Bip001")!=null)
            {
                pelvis = obj.transform.Find("Bip001").Find("Bip001 Pelvis");
            }
            //尸体受到动量
            if (isKillForce && pelvis != null && Killer != null &&
                Killer.GetComponent<CharCtr>() != null && pelvis.GetComponent<Rigidbody>() != null)
            {
                // One random pair is drawn, X between 5 and 11 and Y between 4 and 8, and shared
                // by every child rigidbody so the ragdoll moves as one. VelocityChange ignores
                // mass. X is positive when the killer faces forward and negative otherwise.
                float velocityX = UnityEngine.Random.Range(5f, 11f);
                float velocityY = UnityEngine.Random.Range(4f, 8f);
                foreach (var rigidbody in pelvis.GetComponentsInChildren<Rigidbody>())
                {
                    if (Killer.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
                    {
                        rigidbody.AddForce(new Vector3(velocityX, velocityY), ForceMode.VelocityChange);
                    }
                    else
                    {
                        rigidbody.AddForce(new Vector3(-velocityX, velocityY), ForceMode.VelocityChange);
                    }
                }
            }

            // Player death only. It logs the gate name and an "x*y" position string, for example
            // "3.5*1", under a time-stamped stat key, then bumps the death achievements and the
            // per-save death count, which starts at 1.
            if (gameObject == LPlayerStatus.GetCurrentPlayer())
            {
                var posstr = gameObject.transform.position.x + "*" + gameObject.transform.position.y;
                StatManager.SetStringStat("playerdead_dress_"+System.DateTime.Now.ToString("yyyyMMddHHmmss"), Assets.Scripts.Model.Logic.LMapStatus.GetCurrentGate().Name, posstr);
                var corpseModel = obj.transform.Find("Lachesis_Dekd");
                if (corpseModel != null)
                {
                    LPlayerStatus.RefreshPlayerFigure(corpseModel.gameObject);
                }
                LAchievement.DoAchievement(AchievementType.DeadNum, 1);
                if (!AchievementManager.Instance.AchievementData.GameDeadTimes.ContainsKey(StatusManager.Instance.GStatus.ID))
                {
                    AchievementManager.Instance.AchievementData.GameDeadTimes.Add(StatusManager.Instance.GStatus.ID, 1);
                }
                else
                {
                    AchievementManager.Instance.AchievementData.GameDeadTimes[StatusManager.Instance.GStatus.ID] += 1;
                }
                AchievementManager.Instance.Save();
                // Clearing the player reference and renaming the object with "_Cache" means
                // lookups by the current player's name no longer match it.
                LPlayerStatus.player = null;
                gameObject.name = LPlayerStatus.CurrentPlayer + "_Cache";
                obj.layer = 0;
                var rigidbody = obj.GetComponent<Rigidbody>();
                if (rigidbody == null)
                {
                    rigidbody = obj.AddComponent<Rigidbody>();
                }
                // The player corpse gets a gravity rigidbody with mass 45 on layer 0. It also gets
                // a capsule collider sized like the character's, with direction 0 so the capsule
                // lies along the X axis.
                var collider = obj.AddComponent<CapsuleCollider>();
                collider.radius = GetComponent<CapsuleCollider>().radius;
                collider.height = GetComponent<CapsuleCollider>().height;
                collider.center = new Vector3(0, 0, 0);
                collider.direction = 0;
                rigidbody.useGravity = true;
                rigidbody.mass = 45f;

                // The corpse is rotated to face the killer's side, at -180 degrees when the killer
                // faces forward and 0 otherwise.
                if (Killer != null && Killer.GetComponent<CharCtr>() != null)
                {
                    if (Killer.GetComponent<CharCtr>().GetCharStateParams().IsCharForword)
                    {
                        obj.transform.localEulerAngles = new Vector3(0, -180f, 0);
                    }
                    else
                    {
                        obj.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                }

                // Shows the death dialog, slows time scale to 0.25, applies color correction and
                // focuses the gate camera on the corpse.
                UIGlobCtr.Instance.DialogGroupName = "TongYong_TK56";
                UIGlobCtr.Instance.ShowDialog();
                SharedBattleCtr.GetSharedBattleCtr().TimeScaleChange(0.25f, 3.5f);
                SharedBattleCtr.GetSharedEffectMgr().PlayColorCorrectEff(1f, false);
                LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>().SetCameraFocus(obj, 2f, new Vector3(0.3f, 2.2f, -9), false, 10);
            }

            else if (!AchievementManager.Instance.AchievementData.IllustratedList.Contains(roleEntity.IllustratedID))
            {
                AchievementManager.Instance.AchievementData.IllustratedList.Add(roleEntity.IllustratedID);
                AchievementManager.Instance.Save();
                Status.RoleStatusTrigger(Killer, StatusFuncType.CharIllustrationTrigger, true);
            }



        }
        catch (Exception ex)
        {
            Debug.Log("尸体和成就处理 出错:" + ex.StackTrace);
        }
        try
        {
            AIContorller ctr = GetComponent<AIContorller>();
            if (ctr != null)
            {
                // Death events configured on the AI controller run with this object as context.
                if (ctr.DeathEvents.Count > 0)
                {
                    EventManager.ExcuteAllEvent(ctr.DeathEvents, gameObject);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("执行死亡事件 出错:" + ex.StackTrace);
        }
        try
        {
            // Skill-area triggers under the character lose their component and have their
            // transforms returned to SkillAreaPoolManager, not destroyed outright.
            RemoveAllEffect();
            TriggerObstacleEffectCtr[] triggers = gameObject.GetComponentsInChildren<TriggerObstacleEffectCtr>();
            foreach (var trigger in triggers)
            {
                Destroy(trigger.GetComponent<TriggerObstacleEffectCtr>());
                SkillAreaPoolManager.Destroy(trigger.transform);
            }

        }
        catch (Exception ex)
        {
            Debug.Log("移除特效和技能范围 出错:" + ex.StackTrace);
        }
        try
        {
            // The capsule and wall-touch collider are reset to the stored normal sizes before the
            // object is pooled, so a reused instance starts with normal bounds.
            CapsuleCollider collider;
            collider = gameObject.GetComponent<CapsuleCollider>();
            collider.center = m_CharNormalColliderCenter;
            collider.height = m_CharNormalColliderHeight;
            collider.radius = m_CharNormalColliderRadius;
            TouchWallTriggerCtr triggerCtr = gameObject.GetComponentInChildren<TouchWallTriggerCtr>();
            if (triggerCtr != null)
            {
                triggerCtr.gameObject.GetComponent<CapsuleCollider>().center = m_CharTouchWallColliderCenter;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("恢复包围盒 出错:" + ex.StackTrace);
        }
        // While missiles cast by this character remain, the object is kept as a caster shell
        // instead of being pooled.
        if (m_CastedMissileList.Count > 0)
        {
            ChangeChar();
        }
        else
        {
            CharPoolManager.DestroyChar(gameObject);
        }
    }

    /// <summary>
    /// When a LifeTimeCtr exists, this only sets its lifetime to 0 and does nothing else.
    /// Otherwise, and only when no dead skill is set, it restores visibility, ends the skill,
    /// clears effects and skill areas, and returns the object to the pool. With a dead skill set
    /// and no LifeTimeCtr, it does nothing.
    /// </summary>
    public void DestoryChar()
    {
        if (transform.gameObject.GetComponent<LifeTimeCtr>() != null)
        {
            transform.gameObject.GetComponent<LifeTimeCtr>().m_LifeTime = 0f;
        }
        else
        {
            if (string.IsNullOrEmpty(GetCharStateParams().m_DeadSkill))
            {
                if (GetCharStateParams().m_InvisiableShaderTime > 0)
                {
                    GetCharStateParams().m_InvisiableShaderTime = 0;
                    this.VisiableSkinnedMesh();
                }
                if (GetComponent<CharSkillCtr>() != null)
                {
                    GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);
                }
                RemoveAllEffect();
                TriggerObstacleEffectCtr[] triggers = GetComponentsInChildren<TriggerObstacleEffectCtr>();
                foreach (var trigger in triggers)
                {
                    Destroy(trigger.GetComponent<TriggerObstacleEffectCtr>());
                    SkillAreaPoolManager.Destroy(trigger.transform);
                }

                CharPoolManager.DestroyChar(gameObject);
            }
        }
    }
}
