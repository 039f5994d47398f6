/*
 * Applies a character's active statuses and per-frame timers to its animator, rigidbody, materials
 * and move power. UpdateStatus reads one animator snapshot and the model's current statuses. It
 * settles dead-skill and death cases first, then runs each status with a "last frame" flag, so
 * entry work runs once and exit work runs once when the status ends. UpdateStateTime counts timers
 * down by deltaTime divided by GetTimeScale and, for the current player, appends to four aligned
 * history lists. GetVec and GetTimeShiftStaus read the oldest sample for the current gate from
 * those lists, and ResetTimeShiftStaus reseeds them with one sample.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using DG.Tweening;


public partial class CharCtr : MonoBehaviour {

    /// <summary>
    /// Returns false as soon as it has started Knockdown or called CharDead, skipping every later
    /// status block for that call; returns true after a full pass.
    /// </summary>
    public bool UpdateStatus()
    {
        // This snapshot is used for the whole method, so animations started by Play below are only
        // seen by asi on the next call.
        AnimatorStateInfo asi = gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        // A normalizedTime of 1 or more means Coma has played through at least once. If the
        // character is not sleeping and still alive, it goes to Knockdown instead of staying in
        // Coma.
        if (asi.IsName("Coma") && asi.normalizedTime >= 1.0f && !m_CharStatesParams.m_bSleepStatus && gameObject.GetComponent<CharInstanceModel>().RoleStatus.CurHP > 0)
        {
            gameObject.GetComponent<Animator>().Play("Knockdown", 0, 0f);
            return false;
        }
        // HP climbing above m_DeadHP during a dead skill that allows it (for example m_DeadHP 0,
        // CurHP 10) cancels the dead skill, and the status tied to it is ended below.
        if (model.RoleStatus.CurHP > m_CharStatesParams.m_DeadHP && m_CharStatesParams.m_IsInDeadSkill && m_CharStatesParams.m_IsValidHPInDeadSkill)            
        {
            m_CharStatesParams.m_DeadHP = 0;
            m_CharStatesParams.m_IsInDeadSkill = false;
            if (GetCharStateParams().m_DeadStatus > 0)
            {
                // For names containing BossOracleS, only the CS_BossOracleS_5 dead skill zeroes
                // the status time and clears m_DeadStatus. Other dead skills set it to 1.0 and
                // keep m_DeadStatus. For all other characters m_DeadStatus is cleared even when no
                // status object is found.
                var cState = Status.GetStatus(gameObject, GetCharStateParams().m_DeadStatus);
                if (this.model.name.Contains("BossOracleS"))
                {
                    if (cState != null)
                    {
                        if (m_CharStatesParams.m_DeadSkill == "CS_BossOracleS_5")
                        {
                            cState.m_CurLastTime = 0.0f;
                            GetCharStateParams().m_DeadStatus = 0;
                        }
                        else
                        {
                            cState.m_CurLastTime = 1.0f;
                        }
                    }
                }
                else
                {
                    if (cState != null)
                    {
                        cState.m_CurLastTime = 0.0f;
                    }
                    GetCharStateParams().m_DeadStatus = 0;
                }
            }
        }
        // Death runs only once nothing is holding it back: no skill playing, not caught by a
        // sling, black time over, and no dead skill name waiting to play.
        if (m_CharStatesParams.m_IsInDeadSkill && !m_CharStatesParams.m_InSkill && !m_CharStatesParams.m_IsSlingCatch 
            && m_CharStatesParams.m_BlackTime <= 0 && string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill))
        {
            CharDead(LPlayerStatus.GetCurrentPlayer(), Vector3.zero, 0);
            return false;            
        }
        // During the special dead skill, death waits while the animator is in CS_BossOracleS_5 or
        // CS_BossOracleS_5_End; any other state kills the character at once.
        if (GetCharStateParams().m_IsExcuteSpecialDeadSkill)
        {
            AnimatorStateInfo specialDeadState = gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            if (!specialDeadState.IsName("CS_BossOracleS_5"))
            {
                if (!(gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CS_BossOracleS_5_End")))
                {
                    CharDead(LPlayerStatus.GetCurrentPlayer(), Vector3.zero, 0);
                    return false;
                }
            }
        }
        if (model != null)
        {
            // LifeRebound is triggered on every call while the status is present, not only on
            // entry.
            if (model.IsHaveCurrentStatus(StatusFuncType.LifeRebound))
            {
                Status.TriggerLifeRebound(this.gameObject);
            }
        }
        if (model.IsHaveCurrentStatus(StatusFuncType.Hide))
        {
            // m_bHideStatue latches on the first hidden frame. NPCs also set m_needFadeRecover so
            // that leaving Hide goes through the fade-out recovery path.
            if (!m_bHideStatue)
            {
                m_bHideStatue = true;
                if (!m_CharStatesParams.m_needFadeRecover && this.gameObject.tag == "NPC")
                {
                    m_CharStatesParams.m_needFadeRecover = true;
                }
                
            }
            // The hide material is reapplied every frame; the current player gets a different
            // material name from everyone else.
            if (this.gameObject.name == LPlayerStatus.CurrentPlayer)
            {
                UpdateAllSkinnedMesh("yingsheng_23", 10000);
            }
            else
            {
                UpdateAllSkinnedMesh("Hide", 10000);
            }
        }
        else
        {
            if (!model.IsHaveCurrentStatus(StatusFuncType.Hide))
            {
                if (m_bHideStatue)
                {
                    // On the NPC fade path m_bHideStatue and the fade flags are not reset here.
                    // Only the direct RecoverSkinnedMesh path clears them in this method.
                    if (m_CharStatesParams.m_needFadeRecover && this.gameObject.tag == "NPC")
                    {
                        RecoverFadeOutSkinnerMesh("Hide");
                    }
                    else
                    {
                        RecoverSkinnedMesh();
                        m_IsRecoverFadeOut = false;
                        m_IsFadeOut = false;
                        m_bHideStatue = false;
                    }
                }
            }
        }
        // Bound entry runs once: a floating character (m_FloatPara > 0) has its forced move
        // cancelled, and m_IsTouchWall is set for as long as the status lasts.
        if (model.IsHaveCurrentStatus(StatusFuncType.Bound) && !m_CharStatesParams.m_bLastFreamBound)
        {
            if (m_CharStatesParams.m_bLastFreamBound == false && m_CharStatesParams.m_FloatPara > 0)
            {
                CancelForceMove();
            }
            m_CharStatesParams.m_IsTouchWall = true;
            m_CharStatesParams.m_bLastFreamBound = true;
        }
        else if (!model.IsHaveCurrentStatus(StatusFuncType.Bound))
        {
            if (m_CharStatesParams.m_bLastFreamBound)
            {
                m_CharStatesParams.m_IsTouchWall = false;
                m_CharStatesParams.m_bLastFreamBound = false;
            }
        }
        // While bound, only the x velocity is zeroed each frame, so y and z motion such as falling
        // still apply.
        if (m_CharStatesParams.m_bLastFreamBound)
        {
            this.body.velocity = new Vector3(0, this.body.velocity.y, this.body.velocity.z);
        }
        // Paralysis is skipped when InvalidParaAndDel is also active or a dead skill is pending.
        if (model.IsHaveCurrentStatus(StatusFuncType.Paralysis) && !model.IsHaveCurrentStatus(StatusFuncType.InvalidParaAndDel)
            && string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill))
        {
            if (!m_CharStatesParams.bLastFreamStop)
            {
                // A floating character has its forced move cancelled; a grounded one is stopped
                // only if it has no move state of its own.
                if (m_CharStatesParams.m_FloatPara > 0)
                {
                    CancelForceMove();
                }
                else {
                    if (!m_CharStatesParams.MoveState.HaveMoveState())
                    {
                        this.body.velocity = UnityEngine.Vector3.zero;
                    }
                }
                var capsule = gameObject.GetComponent<CapsuleCollider>();
                Effect.PlayEffectByBindObj("paralysis", gameObject, true, true, "Bip001", 2, 0);
                m_CharStatesParams.bLastFreamStop = true;
                Status.ClearCurrentStatusFuncEventList(StatusFuncType.ReboundKnife, gameObject);
            }
            gameObject.GetComponent<CharSkillCtr>().RemoveSkillEffect();
            // The clip and time are recorded each frame and replayed at speed 0, so the pose holds
            // where paralysis began. ClimbEnd is recorded but not replayed.
            m_CharStatesParams.StopAction = GetCurrentPlayingAnimationClip();
            m_CharStatesParams.StopTime = asi.normalizedTime;
            this.body.velocity = new Vector3(0, 0, 0);
            if (m_CharStatesParams.StopAction != "ClimbEnd")
            {
                ani.Play(m_CharStatesParams.StopAction, 0, m_CharStatesParams.StopTime);                
            }            
            this.ani.speed = 0;
            if (this.gameObject.tag == "Player")
            {
                // The player's m_DisableLastTime is refreshed to 0.05 every paralysed frame, so it
                // stays above zero until paralysis ends.
                m_CharStatesParams.m_DisableLastTime = 0.05f;
            }
        }
        else
        {
            // Exit runs once. A RunTurn02 in progress is finished. The skill is ended unless the
            // animator is in the dead skill or its _End state. A floating character drops into
            // FloatKnockdown, and a grounded one returns to StandBy unless a dead skill is
            // pending.
            if (m_CharStatesParams.bLastFreamStop)
            {
                if (m_CharStatesParams.StopAction == "RunTurn02")
                {
                    FinishRunTurn(false);
                }
                if (string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill) ||
                   (!string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill) && !asi.IsName(m_CharStatesParams.m_DeadSkill) && !asi.IsName(m_CharStatesParams.m_DeadSkill + "_End")))
                {
                    gameObject.GetComponent<CharSkillCtr>().OnSkillEnds();
                }
                if (m_CharStatesParams.m_FloatPara > 0)
                {
                    this.m_CharStatesParams.m_DisableLastTime = 0.05f;
                    this.m_CharStatesParams.m_BoundFloatLastTime = 0.0f;
                    ani.Play("FloatKnockdown", 0, 0);
                }
                else {
                    // For NPCs the AI's current action is ended so it does not resume against the
                    // interrupted animation.
                    if (gameObject.tag == "NPC" && gameObject.GetComponent<AIContorller>().imNPC.CurrentAction != null)
                    {
                        gameObject.GetComponent<AIContorller>().imNPC.CurrentAction.EndAction();
                    }
                    if (string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill))
                    {
                        ani.Play("StandBy", 0, 0);
                    }
                }
                m_CharStatesParams.bLastFreamStop = false;
                RemoveEffect("paralysis");
            }
        }
        if (model.IsHaveCurrentStatus(StatusFuncType.Fear))
        {
            // Fear entry flips facing and halves m_MovePower once; exit doubles it back, for
            // example 6 to 3 to 6.
            if (!m_CharStatesParams.m_bLastFreamFear)
            {
                SetCharForword(!m_CharStatesParams.IsCharForword);
                m_MovePower = m_MovePower / 2.0f;
                m_CharStatesParams.m_bLastFreamFear = true;
            }
            // Every feared frame ends any skill and forces the Run move type, so the character
            // keeps fleeing in the flipped direction.
            this.gameObject.GetComponent<CharSkillCtr>().OnSkillEnds();
            this.m_CharStatesParams.SetMoving(MoveType.Run);
        }
        else
        {
            if (this.m_CharStatesParams.m_bLastFreamFear)
            {
                this.m_CharStatesParams.m_bLastFreamFear = false;
                this.m_CharStatesParams.SetMoving(MoveType.None);
                m_MovePower = m_MovePower * 2;
            }
        }
        // Frozen follows the same entry and exit pattern as paralysis. It has no InvalidParaAndDel
        // exception, and the stop clip and time are captured only on entry.
        if (model.IsHaveCurrentStatus(StatusFuncType.Frozen) 
            && string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill))
        {
            if (!m_CharStatesParams.bLastFreamFrozen)
            {
                if (m_CharStatesParams.m_FloatPara > 0)
                {
                    CancelForceMove();
                }
                else
                {
                    if (!m_CharStatesParams.MoveState.HaveMoveState())
                    {
                        this.body.velocity = UnityEngine.Vector3.zero;
                    }
                }
                m_CharStatesParams.bLastFreamFrozen = true;
                m_CharStatesParams.StopAction = GetCurrentPlayingAnimationClip();
                m_CharStatesParams.StopTime = asi.normalizedTime;
                // Objects whose name contains Player get the whole skinned mesh swapped to
                // IceSimple. Others get IceSimple added through AddMaterials, which
                // UpdateStateTime expires later.
                if (gameObject.name.Contains("Player"))
                {
                    UpdateAllSkinnedMesh("IceSimple", 10000);
                }
                else
                {
                    AddMaterials("IceSimple", 100, gameObject);
                }
                Status.ClearCurrentStatusFuncEventList(StatusFuncType.ReboundKnife, gameObject);
            }
           gameObject.GetComponent<CharSkillCtr>().RemoveSkillEffect();
            ani.Play(m_CharStatesParams.StopAction, 0, m_CharStatesParams.StopTime);
            this.ani.speed = 0;
            this.body.velocity = UnityEngine.Vector3.zero;
            if (this.gameObject.tag == "Player")
            {
                // The player's m_DisableLastTime is refreshed to 0.09 on each frozen frame.
                m_CharStatesParams.m_DisableLastTime = 0.09f;
            }
        }
        else
        {
            // On thaw the skill and any NPC action are ended unless the dead skill is playing. The
            // ice is then removed the same way it was applied: the mesh is recovered for players,
            // and the material is removed for others.
            if (m_CharStatesParams.bLastFreamFrozen)
            {
                if (m_CharStatesParams.StopAction == "RunTurn02")
                {
                    FinishRunTurn(false);
                }
                if (string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill) ||
                   (!string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill) && !asi.IsName(m_CharStatesParams.m_DeadSkill) && !asi.IsName(m_CharStatesParams.m_DeadSkill + "_End")))
                {
                    gameObject.GetComponent<CharSkillCtr>().OnSkillEnds();
                    if (this.gameObject.tag == "NPC" && gameObject.GetComponent<AIContorller>().imNPC.CurrentAction != null)
                    {
                        gameObject.GetComponent<AIContorller>().imNPC.CurrentAction.EndAction();
                    }
                }
                if (string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill))
                {
                    ani.Play("StandBy", 0, 0);
                }
                m_CharStatesParams.bLastFreamFrozen = false;
                if (gameObject.name.Contains("Player"))
                {
                    RecoverSkinnedMesh();
                }
                else
                {
                    RemoveMaterials("IceSimple");
                }
            }
        }
        if (model.IsHaveCurrentStatus(StatusFuncType.Decelerate) && !model.IsHaveCurrentStatus(StatusFuncType.InvalidParaAndDel))
        {
            if (!m_bDecStatus)
            {
                // Only the first Decelerate event's Paramet1 is read, parsed with the invariant
                // culture. An empty list or unparsable text throws here.
                List<EStatusFuncEvent> funcEventList = Status.GetCurrentStatusFuncEventList(StatusFuncType.Decelerate, gameObject);
                float percent = float.Parse(funcEventList[0].Paramet1, CultureInfo.InvariantCulture);

                // A factor strictly between 0 and 1 is applied directly; anything else halves the
                // power. For example, "0.3" turns 10 into 3, and "1.5" or "0" turns 10 into 5.
                if (percent > 0.0f && percent < 1)
                {
                    m_MovePower = m_MovePower * percent;
                }
                else
                {
                    m_MovePower = m_MovePower * 0.5f;
                }
                m_bDecStatus = true;

            }
        }
        else
        {
            if (m_bDecStatus)
            {
                m_bDecStatus = false;
                // Leaving Decelerate restores the initial move power rather than dividing by the
                // factor.
                RecoverInitMovePower();
            }
        }
        if (model.IsHaveCurrentStatus(StatusFuncType.Sleep) 
            && string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill))
        {
            if (!m_CharStatesParams.m_bSleepStatus)
            {
                // Sleep entry clears ReboundKnife events and any defend skill.
                Status.ClearCurrentStatusFuncEventList(StatusFuncType.ReboundKnife, gameObject);
                if (!string.IsNullOrEmpty(m_CharStatesParams.m_CurrentDefendSkill))
                {
                    m_CharStatesParams.m_CurrentDefendSkill = string.Empty;
                }
                // A run turn in progress is cancelled by flipping facing. If RunTurn02 has not
                // finished, the skill is ended and Coma starts at once.
                if (this.m_IsRunTurning || asi.IsName("RunTurn02"))
                {
                    if (asi.IsName("RunTurn02") && asi.normalizedTime < 1.0f)
                    {
                        SetCharForword(!m_CharStatesParams.IsCharForword);
                        this.GetComponent<CharSkillCtr>().OnSkillEnds();
                        ani.Play("Coma", 0, 0);
                        this.m_IsRunTurning = false;
                    }
                    else
                    {
                        SetCharForword(!m_CharStatesParams.IsCharForword);
                        this.m_IsRunTurning = false;
                    }
                }
                m_CharStatesParams.m_bSleepStatus = true;
            }
            // Each sleeping frame forces Coma unless a hit reaction, knockback, getup, float state
            // or run turn is playing, so those finish before the character falls asleep.
            if(!asi.IsName("Coma") && !asi.IsName("Interupt0") && !asi.IsName("Interupt1")
                && !asi.IsName("Knockback0") && !asi.IsName("Knockback1") 
                && !asi.IsName("KnockbackEnd0") && !asi.IsName("KnockbackEnd1")
                && !asi.IsName("FloatInterupt") && !asi.IsName("Getup")
                && !asi.IsName("FloatKnockdownEnd")
                && !asi.IsName("RunTurn02") && !m_IsRunTurning)
            {
                this.GetComponent<CharSkillCtr>().OnSkillEnds();
                ani.Play("Coma", 0, 0);
             }
            if (asi.IsName("Coma"))
            {               
                if (this.gameObject.tag == "NPC")
                {
                    // The level entry matching the NPC's level is looked up once and cached in
                    // roleLevel. If no entry matches, FirstOrDefault gives null and the next line
                    // throws.
                    if (roleLevel == null)
                    {
                        roleLevel = roleEntity.LevelModelList.FirstOrDefault(c => c.Level == model.RoleStatus.Level);
                    }
                    model.RoleStatus.FightAttribute.Tolerance = roleLevel.Tolerance;
                }
                // While in Coma the disable and facing locks are refreshed to 0.1 each frame, and
                // m_StopSleepTime is false. Outside Coma it is set true.
                m_CharStatesParams.m_DisableLastTime = 0.1f;
                m_CharStatesParams.m_ForbidChangeForwardTime = 0.1f;
                m_CharStatesParams.m_StopSleepTime = false;
            }
            else
            {
                m_CharStatesParams.m_StopSleepTime = true;
            }
        }
        else
        {
            if (m_CharStatesParams.m_bSleepStatus)
            {
                // On waking, a character still in Coma returns to StandBy, or to the pending dead
                // skill if there is one.
                if (asi.IsName("Coma"))
                {
                    if (string.IsNullOrEmpty(m_CharStatesParams.m_DeadSkill))
                    {
                        ani.Play("StandBy", 0, 0);
                    }
                    else
                    {
                        ani.Play(m_CharStatesParams.m_DeadSkill, 0, 0);
                    }
                }
                m_CharStatesParams.m_bSleepStatus = false;
                m_CharStatesParams.m_StopSleepTime = false;
            }
        }
        return true;
    }

    public void UpdateStateTime()
    {
        // Dividing by GetTimeScale undoes time scaling for a character that receives
        // Time.timeScale from it. For example, deltaTime 0.004 at scale 0.2 becomes 0.02, so its
        // timers run at real-time rate.
        float curTime = Time.deltaTime;
        curTime = curTime / GetTimeScale();

        m_CharStatesParams.m_InvisiableShaderTime -= (curTime);
        // Each countdown is clamped at -1 so an expired timer does not keep decreasing.
        m_CharStatesParams.m_InvisiableShaderTime = Mathf.Max(-1, m_CharStatesParams.m_InvisiableShaderTime);

        m_CharStatesParams.m_SkillNameSaveTime -= (curTime);
        m_CharStatesParams.m_SkillNameSaveTime = Mathf.Max(-1, m_CharStatesParams.m_SkillNameSaveTime);
        if (m_CharStatesParams.m_SkillNameSaveTime <= 0)
        {
            // The previous skill name is forgotten once its keep time expires.
            m_CharStatesParams.m_PreSkillName = null;
        }
        if (m_CharStatesParams.m_BlackTime > 0.0f)
        {
            // The BlackCtr object is looked up lazily, only while black time is active.
            if (blackObj == null)
            {
                blackObj = GameObject.Find("BlackCtr");
            }
            m_CharStatesParams.m_BlackTime -= (curTime);
            m_CharStatesParams.m_BlackTime = Mathf.Max(-1, m_CharStatesParams.m_BlackTime);
            // When black time ends, animator speed returns to 1 and the stored pose is cleared. If
            // blacking was disabled, a 1-second recover delay starts before m_CanBlack turns true
            // again in the else branch.
            if (m_CharStatesParams.m_BlackTime <= 0.0f)
            {
                if (!m_CharStatesParams.m_CanBlack)
                {
                    m_CharStatesParams.m_BlackRecoverTime = 1.0f;
                }
                m_CharStatesParams.m_BlackStopAction = string.Empty;
                m_CharStatesParams.m_BlackStopTime = 0.0f;
                ani.speed = 1.0f;
            }

            // While black time lasts and a stop action is stored, that pose is replayed at speed 0
            // each frame to keep it frozen.
            if (!string.IsNullOrEmpty(m_CharStatesParams.m_BlackStopAction))
            {
                ani.Play(m_CharStatesParams.m_BlackStopAction, 0, m_CharStatesParams.m_BlackStopTime);
                ani.speed = 0.0f;
            }
        }
        else
        {
            if (!m_CharStatesParams.m_CanBlack)
            {
                m_CharStatesParams.m_BlackRecoverTime -= curTime;
                m_CharStatesParams.m_BlackRecoverTime = Mathf.Max(-1, m_CharStatesParams.m_BlackRecoverTime);
                if (m_CharStatesParams.m_BlackRecoverTime <= 0.0f)
                {
                    m_CharStatesParams.m_CanBlack = true;
                }
            }
        }
        // Invisibility is switched only on changes, using m_IsInvisiableShader to tell whether it
        // is already applied.
        if (m_CharStatesParams.m_InvisiableShaderTime > 0 && !m_IsInvisiableShader)
        {
            InvisiableSkinnedMesh();
        }
        else if (m_CharStatesParams.m_InvisiableShaderTime <= 0 && m_IsInvisiableShader)
        {
            VisiableSkinnedMesh();
        }
        this.m_MaterialChangeTime = m_MaterialChangeTime - curTime;
        m_MaterialChangeTime = Mathf.Max(-1, m_MaterialChangeTime);
        // Once the material change time runs out, RecoverSkinnedMesh is called on every following
        // call until the timer is set again.
        if (m_MaterialChangeTime <= 0.0f)
        {
            RecoverSkinnedMesh();
            m_UpdateMaterialType = 0;
        }
        m_CharStatesParams.m_GravityLastTime -= curTime;
        m_CharStatesParams.m_GravityLastTime = Mathf.Max(-1, m_CharStatesParams.m_GravityLastTime);
        // When gravity ends, a character left in BoundFloats is returned to StandBy.
        if (m_CharStatesParams.m_GravityLastTime <= 0.0f && m_CharStatesParams.m_IsGravity)
        {
            m_CharStatesParams.m_IsGravity = false;
            AnimatorStateInfo asi = ani.GetCurrentAnimatorStateInfo(0);
            if (asi.IsName("BoundFloats"))
            {
                ani.Play("StandBy");
            }
        }
        // While gravity is on, the current player's skill is ended and control is disabled for 0.1
        // each frame. A floating player is held in BoundFloats.
        if (this.gameObject.name == LPlayerStatus.CurrentPlayer && m_CharStatesParams.m_IsGravity)
        {
            if (m_CharStatesParams.m_InSkill)
            {
                gameObject.GetComponent<CharSkillCtr>().OnSkillEnds(null, false, false);
            }
            if(m_CharStatesParams.m_FloatPara > 0){

              if (!ani.GetCurrentAnimatorStateInfo(0).IsName("BoundFloats"))
              {
                  ani.Play("BoundFloats");
              }
            }
            m_CharStatesParams.m_DisableLastTime = 0.1f;
        }

        // Special count decay has two stages: the delay m_CurrentSpecialCountCoolingDeltaTime
        // counts down first, then the cooling time counts down. For example, with delay 0.5 and
        // period 2, the count drops by one about 2.5 seconds after the delay starts, then every 2
        // seconds, never below 0.
        if (m_CharStatesParams.m_SpecialCountCoolingTime > 0.0f)
        {
            var previousDeltaTime = m_CharStatesParams.m_CurrentSpecialCountCoolingDeltaTime;
            m_CharStatesParams.m_CurrentSpecialCountCoolingDeltaTime -= curTime;
            m_CharStatesParams.m_CurrentSpecialCountCoolingDeltaTime = Mathf.Max(-1, m_CharStatesParams.m_CurrentSpecialCountCoolingDeltaTime);

            if(m_CharStatesParams.m_CurrentSpecialCountCoolingDeltaTime <= 0.0f)
            {
                m_CharStatesParams.m_CurrentSpecialCountCoolingTime -= curTime;
                m_CharStatesParams.m_CurrentSpecialCountCoolingTime = Mathf.Max(0, m_CharStatesParams.m_CurrentSpecialCountCoolingTime);
            }

            // On the frame the delay crosses zero, the cooling timer is reset to a full period, so
            // the first decrement waits one whole period.
            if(previousDeltaTime > 0.0f && m_CharStatesParams.m_CurrentSpecialCountCoolingDeltaTime <= 0.0f)
            {
                m_CharStatesParams.m_CurrentSpecialCountCoolingTime = m_CharStatesParams.m_SpecialCountCoolingTime;
            }
            if(m_CharStatesParams.m_CurrentSpecialCountCoolingTime <= 0.0f)
            {
                m_CharStatesParams.m_CurrentSpecialCount--;
                m_CharStatesParams.m_CurrentSpecialCount = Mathf.Max(0, m_CharStatesParams.m_CurrentSpecialCount);
                Status.UpdateSpecialInjuredCountEffect(gameObject, m_CharStatesParams.m_CurrentSpecialCount);
                m_CharStatesParams.m_CurrentSpecialCountCoolingTime = m_CharStatesParams.m_SpecialCountCoolingTime;
            }
        }
        if (this.gameObject.name == LPlayerStatus.CurrentPlayer)
        {
            // One sample is appended per call, and all four lists are trimmed together so the same
            // index refers to the same moment in each.
            vecQue.Add(this.gameObject.transform.position);
            GateQue.Add(LMapStatus.CurrentGateName);
            EnergyQue.Add(model.RoleStatus.CurMP);
            LifeQue.Add(model.RoleStatus.CurHP);
            if (model.IsHaveCurrentStatus(StatusFuncType.TimeShiftStatus))
            {
                timeDelta = 1.5f;
            }
            else
            {
                timeDelta = 3.0f;
            }
            // The cap is 180 samples normally, or 90 under TimeShiftStatus. The oldest samples are
            // dropped first.
            int cnt = (int)(timeDelta * 60);
            while (vecQue.Count > cnt)
            {
                vecQue.RemoveAt(0);
                GateQue.RemoveAt(0);
                EnergyQue.RemoveAt(0);
                LifeQue.RemoveAt(0);

            }
        }
        // Expired names are collected first and removed after the loop, so entries are not removed
        // while the indexed loop is walking AddMaterialsList.
        List<string> TempRemoveList = new List<string>();
        for (int i = 0; i < AddMaterialsList.Count; i++)
        {
            // These material timers use raw Time.deltaTime, not curTime, so GetTimeScale does not
            // affect them.
            AddMaterialsList[i].time -= Time.deltaTime;
            AddMaterialsList[i].time = Mathf.Max(-1, AddMaterialsList[i].time);
            if (AddMaterialsList[i].time <= 0.0)
            {
                TempRemoveList.Add(AddMaterialsList[i].name);
            }
        }
        for(int i = 0; i < TempRemoveList.Count; i++)
        {
            RemoveMaterials(TempRemoveList[i]);
        }
    }

    /**
* 获得CharCtr在GateQue中的坐标，这个坐标为时间跳跃时刻的坐标
*/
    public Vector3 GetVec()
    {
        // The lists are kept oldest first, so the first index whose gate matches the current gate
        // is the oldest position recorded there. If the lists are empty or no sample matches, the
        // current position is returned.
        Vector3 ret = this.gameObject.transform.position;
        if (vecQue.Count > 0)
        {
            if (GateQue[0] == LMapStatus.CurrentGateName)
            {
                ret = vecQue[0];
            }
            else
            {
                for (int i = 0; i < GateQue.Count; i++)
                {
                    if (GateQue[i] == LMapStatus.CurrentGateName)
                    {
                        ret = vecQue[i];
                        break;
                    }
                }
            }
        }

        return ret;
    }
    /**
* 获得CharCtr在GateQue中的HP 
*/
    public void GetTimeShiftStaus()
    {
        // The model is fetched lazily in case this is called before it is assigned.
        if (model == null)
        {
            model = GetComponent<CharInstanceModel>();
        }

        if (!model.IsHaveCurrentStatus(StatusFuncType.TimeShiftStatus))
        {
            return;
        }

        // Index 0 is kept when no sample matches the current gate, so the oldest HP is used even
        // if it was recorded in another gate. Only HP is restored; EnergyQue is not read.
        int index = 0;
        if (GateQue.Count > 0)
        {
            if (GateQue[0] != LMapStatus.CurrentGateName)
            {
                for (int i = 0; i < GateQue.Count; i++)
                {
                    if (GateQue[i] == LMapStatus.CurrentGateName)
                    {
                        index = i;
                        break;
                    }
                }
            }
            model.RoleStatus.CurHP = LifeQue[index];

        }
    }

    /**
     * 重置时间跳跃记录的坐标、关卡、能量和HP队列
     */
    public void ResetTimeShiftStaus()
    {
        // After clearing, one sample of the present state is written back, so GetVec and
        // GetTimeShiftStaus always have an entry for the current gate.
        vecQue.Clear();
        GateQue.Clear();
        EnergyQue.Clear();
        LifeQue.Clear();
        if (model == null)
        {
            model = GetComponent<CharInstanceModel>();
        }
        vecQue.Add(this.gameObject.transform.position);
        GateQue.Add(LMapStatus.CurrentGateName);
        EnergyQue.Add(model.RoleStatus.CurMP);
        LifeQue.Add(model.RoleStatus.CurHP);
    }

    public float GetTimeScale()
    {
        // Returns 1 unless this character has the current player's m_RoleName and that player has
        // TimeStop. A time scale of 0 also returns 1, which keeps UpdateStateTime from dividing by
        // zero.
        if(LPlayerStatus.GetCurrentPlayer() == null)
        {
            return 1;
        }
        if(Time.timeScale == 0)
        {
            return 1;
        }
        if (this.m_RoleName == LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().m_RoleName)
        {
            if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.TimeStop))
            {
                return Time.timeScale;
            }
            else
            {
                return 1;
            }
        }
        return 1;       
    }
    /// <summary>
    /// Unlike GetTimeScale, this version does not check the role name and returns Time.timeScale as
    /// is, including 0, whenever the current player has TimeStop.
    /// </summary>
    public static float GetTimeScaleNotChar()
    {
        if (LPlayerStatus.GetCurrentPlayer() == null)
        {
            return 1;
        }
        if (LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.TimeStop))
        {
            return Time.timeScale;
        }
        return 1;
    }
}
