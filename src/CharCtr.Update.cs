/*
 * Runs the per-frame logic of a character controller. The hit, trigger, look-at and climb-end
 * hooks run first, on every frame. The rest stops early when the game is stopped, for objects
 * named as casters, when there is no Animator, when UpdateStatus fails, or for static characters.
 * Past those exits, it handles Born-state protection and knockdown invincibility, and counts down
 * the timers in m_CharStatesParams using a time-scaled delta. It also matches animator speed to
 * rigidbody velocity, triggers run turns for Boss roles and plays the time-stop camera effect.
 * Timers are decremented before the checks that read them, so each expiry is seen on the same
 * frame it happens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;

public partial class CharCtr : MonoBehaviour
{
    void Update()
    {
        // These four hooks come before the LGame.IsStop exit, so they keep running while the game
        // is stopped.
        OnBeHitUpdate();
        OnUpdateTrigger();
        LookAtSomeOneTalkUpdate();
        ClimbEndCheckUpdate();

        if (LGame.IsStop)
            return;

        if (name.Contains("_Caster"))
            return;

        // roleEntity is looked up lazily by m_RoleName. On the frame it is still null, only the
        // lookup runs, and the Boss HP bar check waits until the next frame. A Boss gets a
        // BoosHpCtr once, when it has no AIContorller or that controller's ShowBossBloodVolume is
        // true.
        if(roleEntity != null)
        {
            if(roleEntity.Type == CharType.Boss)
            {
                if(GetComponent<AIContorller>() == null || GetComponent<AIContorller>().ShowBossBloodVolume)
                {
                    BoosHpCtr HpCtr = gameObject.GetComponent<BoosHpCtr>();
                    if(HpCtr == null)
                    {
                        gameObject.AddComponent<BoosHpCtr>();
                    }
                }
            }
        }
        else
        {
            roleEntity = LObjectIndex.GetRoleByRoleName(m_RoleName);
        }

        CloseOrOpenTrigger();

        CheckInMotionIgnoreCharCollider();

        // These components are fetched again every frame. Only a missing Animator ends the frame,
        // so body and model are used below without null checks.
        ani = gameObject.GetComponent<Animator>();
        body = gameObject.GetComponent<Rigidbody>();
        model = gameObject.GetComponent<CharInstanceModel>();

        if (ani == null)
            return;

        // Layer-0 state info is read once and used for the whole frame, so an ani.Play call
        // further down is not reflected in CurInfo until the next Update.
        AnimatorStateInfo CurInfo = ani.GetCurrentAnimatorStateInfo(0);

        // On the first frame of Born, IsPlayBorn makes this block run once. Char collisions are
        // ignored for 10 seconds unless an ignore with at least 0.1 seconds left is already
        // running. A long-lasting status carrying a DamageAdd event is then added, and its id is
        // kept in BornStatusID so it can be removed later.
        if(!IsPlayBorn && CurInfo.IsName("Born"))
        {
            IsPlayBorn = true;
            if(IgnoreCharColliderLastTime < 0.1f)
            {
                IgnoreCharCollider(10f);
            }

            CharStatusRes status = new CharStatusRes();
            status.MoldeID = Status.GetNewStatusID(gameObject);
            status.m_AddBufferCount = 1;
            status.m_CurLastTime = 100000.0f;
            status.SuccessScale = 100;
            status.MaxTriggerLayer = 1;
            status.FightAttribute = new EStatusFightAttribute { Tolerance = 6000 };

            status.statusFuncEventList = new Dictionary<StatusFuncType, List<EStatusFuncEvent>>();
            EStatusFuncEvent func = new EStatusFuncEvent();
            func.OwnerID = status.MoldeID;
            func.EventName = StatusFuncType.DamageAdd;
            func.Paramet1 = "0";
            func.Paramet2 = "-0.99";
            List<EStatusFuncEvent> funcEvents = new List<EStatusFuncEvent>();
            funcEvents.Add(func);
            status.statusFuncEventList.Add(StatusFuncType.DamageAdd, funcEvents);

            model.m_CharStatusResList.Add(status);

            // Attributes are recalculated right after the status list changes, so the new status
            // takes effect from this frame.
            model.RoleStatus.FightAttribute = LPlayerStatus.RecalculateRoleAttribute(model.RoleStatus, model);

            BornStatusID = status.MoldeID;
        }
        // On leaving Born, the timer is reset to 0 after cancelling the collider ignore. That
        // keeps the countdown below from seeing a positive-to-zero edge and cancelling a second
        // time.
        if(IsPlayBorn && !CurInfo.IsName("Born"))
        {
            IsPlayBorn = false;
            if(IgnoreCharColliderLastTime > 0f)
            {
                CancelIgnoreCharCollider();
            }
            IgnoreCharColliderLastTime = 0f;
            Status.ClearCurrentStatus(BornStatusID, gameObject);
        }

        if(!IsStatic)
            m_CharStatesParams.m_InSkill = ani.GetBool("InSkill");

        UpdateStateTime();

        // When UpdateStatus returns false, the rest of the frame is skipped, including every timer
        // below.
        if (!UpdateStatus())
            return;

        // IsName is not checked here, so the completion callback fires when whatever state is
        // current reaches normalizedTime 1. The flag is cleared before the call, so the callback
        // runs once.
        if(InForcePlayMotion)
        {
            if(CurInfo.normalizedTime >= 1)
            {
                InForcePlayMotion = false;
                if (ForcePlayMotionComplated != null)
                    ForcePlayMotionComplated();
            }
        }

        if(IsStatic)
            return;

        m_CharStatesParams.m_MoveSpeedAbs = Mathf.Abs(body.velocity.x);

        // Timers subtract deltaTime divided by GetTimeScale. For example, if GetTimeScale returns
        // 0.5, a 0.02-second frame removes 0.04 from each timer.
        float deltaTime = Time.deltaTime;
        deltaTime /= GetTimeScale();

        m_CharStatesParams.m_IgnoreHoldingEdgeTime -= deltaTime;
        m_CharStatesParams.m_LastWallJumpDelay -= deltaTime;
        m_CharStatesParams.m_LastLeaveHoldingDelay -= deltaTime;

        // m_LockPosLastFream counts frames, not seconds, and is floored at -2. Once it is 0 or
        // below, the default Rigidbody constraints are re-applied every frame further down.
        m_CharStatesParams.m_LockPosLastFream--;
        m_CharStatesParams.m_LockPosLastFream = Mathf.Max(-2, m_CharStatesParams.m_LockPosLastFream);

        // These timers are clamped at -1 so they do not drift without limit. The illusion check
        // further down only tests whether the value is above zero.
        m_CharStatesParams.m_LaunchIllusionLastTime -= deltaTime;
        m_CharStatesParams.m_LaunchIllusionLastTime = Mathf.Max(-1.0f, m_CharStatesParams.m_LaunchIllusionLastTime);

        m_CharStatesParams.m_LastEnergyAddInterval -= deltaTime;
        m_CharStatesParams.m_LastEnergyAddInterval = Mathf.Max(-1.0f, m_CharStatesParams.m_LastEnergyAddInterval);
        m_CharStatesParams.m_LastLifeAddInterval -= deltaTime;
        m_CharStatesParams.m_LastLifeAddInterval = Mathf.Max(-1.0f, m_CharStatesParams.m_LastLifeAddInterval);
        m_CharStatesParams.m_LastIgloreLandingTime -= deltaTime;
        m_CharStatesParams.m_LastIgloreLandingTime = Mathf.Max(-1.0f, m_CharStatesParams.m_LastIgloreLandingTime);

        // The old value is saved so SetJumpFromWallState(0) fires only on the frame the timer
        // crosses to zero. For example, 0.01 minus 0.02 clamps to 0 and triggers it once; later
        // frames stay at 0 and do not.
        float LastMirrorJumpTime = m_MirrorJumpLastTime;
        m_MirrorJumpLastTime -= deltaTime;
        m_MirrorJumpLastTime = Mathf.Max(0.0f, m_MirrorJumpLastTime);
        if (LastMirrorJumpTime > 0 && m_MirrorJumpLastTime <= 0)
        {
            SetJumpFromWallState(0);
        }

        m_ChangeForwordInSkillLastTime -= deltaTime;
        m_ChangeForwordInSkillLastTime = Mathf.Max(-1.0f, m_ChangeForwordInSkillLastTime);

        BoundingBoxChangeLastTime -= deltaTime;
        BoundingBoxChangeLastTime = BoundingBoxChangeLastTime < 0 ? 0 : BoundingBoxChangeLastTime;

        // This uses the same edge pattern as the mirror-jump timer, so OldMass is restored once,
        // when the mass-change timer expires.
        float LastChangeMassLastTime = ChangeMassLastTime;
        ChangeMassLastTime -= deltaTime;
        ChangeMassLastTime = Mathf.Max(0, ChangeMassLastTime);
        if(LastChangeMassLastTime > 0 && ChangeMassLastTime <= 0)
        {
            GetComponent<Rigidbody>().mass = OldMass;
        }

        // StandbyState is interpolated from the old value to the target by the elapsed fraction.
        // For example, with a change time of 0.5 and 0.2 remaining, t is 0.6. When the remaining
        // time hits 0, the value is snapped to the target in case the float result differs.
        StandbyStateChangeLastTime -= deltaTime;
        StandbyStateChangeLastTime = Mathf.Max(0, StandbyStateChangeLastTime);
        if(m_CharStatesParams.StandbyState != StandbyStateTargetValue)
        {
            m_CharStatesParams.StandbyState = Mathf.Lerp(StandbyStateOldValue, StandbyStateTargetValue, (StandbyStateChangeTime - StandbyStateChangeLastTime) / StandbyStateChangeTime);
            if(StandbyStateChangeLastTime == 0 && m_CharStatesParams.StandbyState != StandbyStateTargetValue )
            {
                m_CharStatesParams.StandbyState = StandbyStateTargetValue;
            }

            // IsPlayDownSound keeps the down sound to one play while in StandBy with StandbyState
            // exactly 1.
            if(!IsPlayDownSound && CurInfo.IsName("StandBy") && m_CharStatesParams.StandbyState == 1)
            {
                IsPlayDownSound = true;
                Sound.PlaySoundEffect("Lachesis_Down", transform.position);
                
            }

        }
        // Standby values 100 and 200 act as one-shot states. When the StandBy animation finishes,
        // the character goes back to the role's StandByType.
        if(m_CharStatesParams.StandbyState == 100 || m_CharStatesParams.StandbyState == 200)
        {
            if(CurInfo.IsName("StandBy") && CurInfo.normalizedTime >= 1)
            {
                SetStandbyState((int)roleEntity.StandByType, 0);
            }
        }

        // This countdown is not clamped, so it goes negative after expiry; the Born check compares
        // against 0.1 for that reason. The cancel only runs on the crossing frame.
        float LastIgnoreCharColliderLastTime = IgnoreCharColliderLastTime;
        IgnoreCharColliderLastTime -= deltaTime;
        if(LastIgnoreCharColliderLastTime > 0 && IgnoreCharColliderLastTime <= 0)
        {
            CancelIgnoreCharCollider();
        }

        if(CurInfo.IsName("RunTurn02")&& CurInfo.normalizedTime >= 1)
        {
            FinishRunTurn(true);
        }

        // The forbid flag only mirrors whether m_ForbidChangeForwardTime is positive. That time is
        // not decremented in this method.
        if(m_CharStatesParams.m_ForbidChangeForwardTime > 0)
        {
            m_IsForbidChangeForward = true;
        }
        else
        {
            m_IsForbidChangeForward = false;
        }

        // A character marked to die from a sling catch dies as soon as it is no longer held, and
        // the frame ends there.
        if(m_CharStatesParams.m_IsSlingCatchDead && !m_CharStatesParams.m_IsSlingCatch)
        {
            CharDead(gameObject, Vector3.zero);
            return;
        }

        // In knockdown states while not under gravity, the knockdown invincibility status is
        // refilled to 1 second whenever it drops below 0.1, so it cannot run out mid-knockdown.
        if(CurInfo.IsName("Knockdown") || CurInfo.IsName("FloatKnockdownEnd") || CurInfo.IsName("FloatInterupt"))
        {
            if(!m_CharStatesParams.m_IsGravity && KnockDownInvincibleStatusID > 0)
            {
                CharStatusRes status = Status.GetStatus(gameObject, KnockDownInvincibleStatusID);
                if (status != null)
                {
                    if (status.m_CurLastTime < 0.1f)
                        status.m_CurLastTime = 1;
                }
                    
            }
        }

        // Non-Player objects lose knockdown invincibility 3% into Getup; a Player keeps it through
        // Getup. Any state outside the knockdown and getup set clears it for everyone.
        if(m_bKnockInvible)
        {
            if(CurInfo.IsName("Getup") || CurInfo.IsName("Getup2"))
            {
                if(gameObject.tag != "Player")
                {
                    if(CurInfo.normalizedTime >= 0.03f)
                    {
                        Status.ClearCurrentStatus(KnockDownInvincibleStatusID, gameObject);
                        KnockDownInvincibleStatusID = 0;
                        m_bKnockInvible = false;
                    }
                }
            }
            else if(!CurInfo.IsName("Knockdown") && !CurInfo.IsName("FloatKnockdown") && !CurInfo.IsName("FloatKnockdownEnd") && !CurInfo.IsName("Getup") 
                && !CurInfo.IsName("Getup2") && !CurInfo.IsName("FloatInterupt"))
            {
                Status.ClearCurrentStatus(KnockDownInvincibleStatusID, gameObject);
                KnockDownInvincibleStatusID = 0;
                m_bKnockInvible = false;
            }
        }

        // During story mode, knockdown invincibility is cleared on every frame.
        if (LGame.InStory)
        {
            Status.ClearCurrentStatus(KnockDownInvincibleStatusID, gameObject);
            KnockDownInvincibleStatusID = 0;
            m_bKnockInvible = false;
        }

        if(m_CharStatesParams.m_IsGravity)
        {
            m_CharStatesParams.m_DisableLastTime = 0f;
        }

        // The invincible effect is requested every frame the status is present. The next block
        // destroys bodyInterrupt once the status is gone.
        if (model.IsHaveCurrentStatus(StatusFuncType.Invincible))
        {
            PlayerInvincibleEffect();
        }

        if(m_IsPlayerEffect && !model.IsHaveCurrentStatus(StatusFuncType.Invincible))
        {
            m_IsPlayerEffect = false;
            Destroy(bodyInterrupt);
            bodyInterrupt = null;
        }

        // The list is walked backwards so RemoveAt does not skip entries. BodyTimeList and
        // BodyObjList are parallel lists indexed together.
        for (int i = BodyTimeList.Count - 1; i >= 0; i--)
        {
            BodyTimeList[i] -= deltaTime;
            if(BodyTimeList[i] < 0)
            {
                Destroy(BodyObjList[i]);
                BodyObjList.RemoveAt(i);
                BodyTimeList.RemoveAt(i);
            }
        }

        // While the illusion timer is positive, an illusion is launched on every
        // m_LaunchIllusionFreamInterval-th frame.
        if (m_CharStatesParams.m_LaunchIllusionLastTime > 0 && Time.frameCount % m_CharStatesParams.m_LaunchIllusionFreamInterval == 0)
            LauchIllusion(m_CharStatesParams.m_IllusionLifeTime);

        if (m_CharStatesParams.m_LockPosLastFream <= 0)
        {
            body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        }

        // Outside skills, climbing resets the jump count. The wall-jump trigger sets the
        // crush-wall state once per contact, and clears it when the trigger drops.
        if (!m_CharStatesParams.m_InSkill)
        {
            if(m_CharStatesParams.m_ClimbingPara > 0)
            {
                m_CharStatesParams.m_JumpTimes = 0;
            }

            if (m_CharStatesParams.m_WallJumpTriggerState)
            {
                if (!m_CharStatesParams.m_IsJumpCrushWallTriggered)
                {
                    SetLastWallJumpDelay();
                    m_CharStatesParams.m_IsTouchWall = false;
                    m_CharStatesParams.m_IsJumpCrushWallTriggered = true;
                    m_CharStatesParams.m_JumpCrushWall = 1;
                    SetJumpFromWallState(0);
                }
            }
            else
            {
                m_CharStatesParams.m_IsJumpCrushWallTriggered = false;
                m_CharStatesParams.m_JumpCrushWall = 0;
            }
        }

        //角色动作换向动作触发
        if (m_CharStatesParams.m_LastFreamCharForword != m_CharStatesParams.IsCharForword)
            m_CharStatesParams.m_RunTurn = 1;
        else
            m_CharStatesParams.m_RunTurn = 0;

        //悬空或落地状态
        if (m_CharStatesParams.m_LandingTriggerState)
        {
            // m_FloatPara is 0 when landed. In the air it is 1, unless the role's ActivityRange is
            // Air.
            if (m_CharStatesParams.m_FloatPara != 0)
                m_CharStatesParams.m_FloatPara = 0;
        }
        else
        {
            string CurAniClipName = GetCurrentPlayingAnimationClip();
            if (m_CharStatesParams.m_FloatPara != 1)
                m_CharStatesParams.m_FloatPara = 1;
            if (GetComponent<CharInstanceModel>() != null)
            {
                if (roleEntity != null)
                {
                    if (roleEntity.ActivityRange == SpaceRange.Air)
                        m_CharStatesParams.m_FloatPara = 0;
                }
            }
            if (m_CharStatesParams.m_FloatPara == 1)
            {

                // For an airborne skill-end clip whose name contains "CS_" and "_End", the
                // per-role EndParam gives the normalized time at which the character switches to
                // Float and the skill is ended.
                if (CurAniClipName.Contains("CS_") && CurAniClipName.Contains("_End"))
                {

                    ESkillEndParam EndParam = LObjectIndex.GetSkillEndParamByRoleNameAndClipName(m_RoleName, CurAniClipName);
                    if (EndParam != null)
                    {
                        if (CurInfo.normalizedTime >= EndParam.EndParam)
                        {
                            ani.Play("Float");
                            gameObject.GetComponent<CharSkillCtr>().OnSkillEnds();
                        }
                    }
                }
            }
        }

        if (CurInfo.IsName("Run"))
        {
            // Run playback speed is horizontal speed divided by the standard run speed, with
            // m_MinStepVelocity as the minimum. For example, a standard of 5 with MoveSpeed 0.2
            // gives 6; at a time scale of 1, a velocity of 3 gives a speed of 0.5.
            float standardVelocity = m_StandardRunVelocity * (1 + model.RoleStatus.FightAttribute.MoveSpeed);   //当前角色速度
            standardVelocity /= GetTimeScale();

            Vector3 charVelocity = gameObject.GetComponent<Rigidbody>().velocity;
            float charSpeed = Mathf.Abs(charVelocity.x) / standardVelocity;
            if (charSpeed >= m_MinStepVelocity)
            {
                ani.speed = charSpeed;
            }
            else
            {
                ani.speed = m_MinStepVelocity;
            }
        }
        else if (CurInfo.IsName("Climb")|| CurInfo.IsName("ClimbDown"))
        {
            // Climb speed is handled the same way but uses vertical velocity, with no move-speed
            // bonus and m_MinClimbVelocity as the minimum.
            float standardVelocity = m_StandardClimbVelocity;//当前角色速度
            standardVelocity /= GetTimeScale();

            Vector3 charVelocity = gameObject.GetComponent<Rigidbody>().velocity;
            float charSpeed = Mathf.Abs(charVelocity.y) / standardVelocity;
            if (charSpeed >= m_MinClimbVelocity)
            {
                ani.speed = charSpeed;
            }
            else
            {
                ani.speed = m_MinClimbVelocity;
            }
        }
        else if(!CurInfo.IsName("Interupt0") && !CurInfo.IsName("Interupt1") && !CurInfo.IsName("CrouchInterupt"))
        {
            ani.speed = 1.0f;
        }

        bool forwordChanged = false;

        // In PushPara, rotation is forced to match the facing, and forwordChanged skips the turn
        // block that follows.
        if (m_CharStatesParams.IsCharForword)
        {
            if (CurInfo.IsName("PushPara"))
            {
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                forwordChanged = true;
            }
        }
        else
        {
            if (CurInfo.IsName("PushPara"))
            {
                gameObject.transform.localEulerAngles = new Vector3(0, -180, 0);
                forwordChanged = true;
            }
        }
        
        // Only Boss roles play the run-turn motion, and plants with NeedTurn false are excluded.
        // The facing-forward branch also excludes CrouchInterupt; the other branch does not.
        if(m_CharStatesParams.IsCharForword && !forwordChanged)
        {
            if(!CurInfo.IsName("RunStop") && !CurInfo.IsName("PushPara") && !CurInfo.IsName("PullBox") && !CurInfo.IsName("PullBox")
                && !CurInfo.IsName("FloatKnockdown") && !CurInfo.IsName("FloatKnockdownEnd") && !CurInfo.IsName("Knockdown") 
                && !CurInfo.IsName("BoundFloat") && !CurInfo.IsName("Getup") && !CurInfo.IsName("Interupt0") && !CurInfo.IsName("Interupt1") 
                && !CurInfo.IsName("CrouchInterupt") && !CurInfo.IsName("JumpFromWall") && !CurInfo.IsName("JumpCrushWall") && !m_CharStatesParams.m_IsHoldingEdge 
                && !m_IsForbidChangeForward && !model.IsHaveCurrentStatus(StatusFuncType.Sleep))
            {
                //判断当前角色角色是图霸，是图霸才播RunTrun 植物也可以跑步Trun
                bool skipTurn = roleEntity != null && roleEntity.Species == SpeciesType.Plant && roleEntity.NeedTurn == false;
                if (!skipTurn && roleEntity != null && roleEntity.Type == CharType.Boss)
                {
                    PlayRunTurnMotion(true);
                }

            }
        }
        else
        {
            if (!CurInfo.IsName("RunStop") && !CurInfo.IsName("PushPara") && !CurInfo.IsName("PullBox")
                && !CurInfo.IsName("FloatKnockdown") && !CurInfo.IsName("FloatKnockdownEnd") && !CurInfo.IsName("Knockdown")
                && !CurInfo.IsName("BoundFloat") && !CurInfo.IsName("Getup") && !CurInfo.IsName("Interupt0") && !CurInfo.IsName("Interupt1")
                && !CurInfo.IsName("JumpFromWall") && !CurInfo.IsName("JumpCrushWall") && !m_CharStatesParams.m_IsHoldingEdge
                && !m_IsForbidChangeForward && !model.IsHaveCurrentStatus(StatusFuncType.Sleep))
            {
                //判断当前角色角色是图霸，是图霸才播RunTrun 植物也可以跑步Trun
                bool skipTurn = roleEntity != null && roleEntity.Species == SpeciesType.Plant && roleEntity.NeedTurn == false;
                if (!skipTurn && roleEntity != null && roleEntity.Type == CharType.Boss)
                {
                    PlayRunTurnMotion(true);
                }
            }
        }
            
        
        //减速只对玩家起作用，时停时对玩家播放时停特效
        if (LPlayerStatus.GetCurrentPlayer() != null && LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.TimeStop))
        {
            if (!IsPlayTimeStopEffect)
            {
                IsPlayTimeStopEffect = true;
                GameObject BindObj =  GameObject.Find("CameraEffect").gameObject;
                TimeStopEffect = Effect.PlayEffectByBindObj("Lachesis_JXSW", BindObj);
                float lasttime = Status.GetCharStatusInfo(StatusFuncType.TimeStop, LPlayerStatus.GetCurrentPlayer())[0].m_CurLastTime;
                TimeStopEffect.GetComponent<EffectCtr>().lasttime = lasttime;
            }

            if(IsPlayTimeStopEffect && !IsPlayTimeStopEndEffect)
            {
                List<CharStatusRes> charStatus = Status.GetCharStatusInfo(StatusFuncType.TimeStop, LPlayerStatus.GetCurrentPlayer());
                if(charStatus[0].m_CurLastTime <= 2.5f)
                {
                    TimeStopEffect.GetComponent<EffectCtr>().isFadeOut = true;
                    IsPlayTimeStopEndEffect = true;
                }
            }

            if (m_RoleName == LPlayerStatus.GetCurrentPlayer().GetComponent<CharCtr>().m_RoleName)
            {
                ani.updateMode = AnimatorUpdateMode.UnscaledTime;
            }
        }
        else
        {
            // When time stop ends, the flags are reset and the effect is destroyed if it still
            // exists.
            if(IsPlayTimeStopEffect)
            {
                IsPlayTimeStopEndEffect = false;
                IsPlayTimeStopEffect = false;
                if (TimeStopEffect != null && !TimeStopEffect.GetComponent<EffectCtr>().IsDestory())
                    TimeStopEffect.GetComponent<EffectCtr>().DestoryThisEff();
                TimeStopEffect = null;
            }
        }

        //抓起中心技能结束，没抓起目标中断技能
        if(GraspTheCastTarget != null && !CurInfo.IsName(GraspTheCastSkillName))
        {
            GraspTheCastEnd(gameObject, "FloatKnockdownEnd");
        }

        // Every 60 frames, the collider ignore is re-applied with the time remaining.
        if(Time.frameCount % 60 == 0 && IgnoreCharColliderLastTime > 0f)
        {
            IgnoreCharCollider(IgnoreCharColliderLastTime);
        }

        // FloatInterupt drops any edge hold and blocks grabbing an edge again for 0.3 seconds.
        if(CurInfo.IsName("FloatInterupt"))
        {
            GetCharStateParams().m_IsHoldingEdge = false;
            GetCharStateParams().m_IgnoreHoldingEdgeTime = 0.3f;
        }

    }
}
