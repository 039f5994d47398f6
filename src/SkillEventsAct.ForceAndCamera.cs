/*
 * Static skill-event handlers that apply grabs, knock-ups, physics pushes, position locks, camera
 * moves and a color effect to characters, plus a parser for event parameter strings. Most handlers
 * check the target's layer and components, then change shared state through
 * CharCtr.GetCharStateParams() (jump, disable, float and lock fields). GraspTheCast and BoundFloat
 * follow the same order: end the receiver's current skill, reset its jump state, play a motion,
 * set its facing, then start forced moves through SetForceMove. The force handlers skip CharCtr
 * movement and write straight to the Rigidbody, zeroing velocity first. EventParamsAnalysis splits
 * a string on ':', '@' and ',' into a SkillEventAnalysisInfo, or returns null on a bad layout.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using System;
using System.Globalization;
using UnityEngine;
using Newtonsoft.Json;

public partial class SkillEventsAct
{
    /// <summary>
    /// 抓取技的抓抛动作，抓取发起者，被抓者，被抓者模型动作
    /// 打断被抓者当前技能（并且闪避当前帧动画被打断动作），实现抓取位置对齐（抓取发起者动作是否可以对齐？实现预判？落脚点百分比对齐？需要配表）
    /// </summary>
    /// <param name="launcher"></param>
    /// <param name="receiver"></param>
    /// <param name="motionName"></param>
    static public void GraspTheCast(GameObject launcher, GameObject receiver, string motionName, int interuptForce, float distance, float moveTime, float disableTime, string attForward, bool isReflectForward = false, float speedChange = 0)
    {
        // Only objects on the Character layer are affected; anything else returns silently, with
        // no log.
        if (receiver.layer != (int)ModelLayer.Character)
            return;
        CharCtr receiverCtr = receiver.GetComponent<CharCtr>();
        CharSkillCtr receiverSkill = receiver.GetComponent<CharSkillCtr>();
        Animator receiverAnimator = receiver.GetComponent<Animator>();
        CharInstanceModel receiverStatus = receiver.GetComponent<CharInstanceModel>();
        // All four components must be present, or the method logs and changes nothing.
        if (receiverCtr == null || receiverAnimator == null || receiverSkill == null || receiverStatus == null)
        {
            Debug.Log("Knockdown faild!");
            return;
        }
        // The running skill is ended and the jump counters are reset before the grab motion is
        // played from its start, at normalized time 0 on layer 0.
        receiverSkill.OnSkillEnds(null, true, false);
        receiverCtr.GetCharStateParams().m_InJumpping = false;
        receiverCtr.GetCharStateParams().m_JumpTimes = 0;
        receiverAnimator.Play(motionName, 0, 0f);

        // Enum.Parse is case-sensitive and throws on a string that is not an AttackForwad name.
        // With None the receiver faces opposite to the launcher, Left sets facing to true, and any
        // other name sets it to false.
        AttackForwad attForwardE = (AttackForwad)Enum.Parse(typeof(AttackForwad), attForward);
        if (attForwardE == AttackForwad.None)
        {
            // When the launcher has no CharCtr, the receiver's facing is left as it was.
            if (launcher.GetComponent<CharCtr>() != null)
                receiverCtr.SetCharForword(!launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, true, false, true);
        }
        else if (attForwardE == AttackForwad.Left)
        {
            receiverCtr.SetCharForword(true, true, false, true);
        }
        else
        {
            receiverCtr.SetCharForword(false, true, false, true);
        }
        // The reflect flag flips whatever facing the branch above chose: for example, Left first
        // sets true, and reflection then turns it to false.
        if (isReflectForward)
        {
            receiverCtr.SetCharForword(!receiverCtr.GetCharStateParams().IsCharForword, true, false, true);
        }

        // The receiver is marked disabled for disableTime, then forced along X by distance over
        // moveTime.
        receiverCtr.GetCharStateParams().m_DisableLastTime = disableTime;
        receiverCtr.GetCharStateParams().m_IsDisable = true;
        receiverCtr.SetForceMove(distance, speedChange, moveTime, true, CharForceMoveType.X, true, false);
    }
    
    /// <summary>
    /// Knock-up handler. Air-range receivers are handed to Knockback. Others must beat a tolerance
    /// test; they then have their statuses handled, are turned by attackForward, lose their skill,
    /// play BoundFloat, and are pushed up by Height and along X by Distance.
    /// </summary>
    static public void BoundFloat(GameObject Launcher, GameObject Receiver, float FloatForce, float Height, float LastTime,float Distance, float MoveTime,float SpeedChange = 0, bool IsJudgeTorlence = true,bool isRelatedCombo = false,int MaxForce = 0, int MinForce = 0,string attackForward = "None", bool isInvalidOfGroundNPC = false)
    {
        if (Receiver.layer != (int)ModelLayer.Character)
            return;
        CharCtr receiverCtr = Receiver.GetComponent<CharCtr>();
        CharSkillCtr receiverSkill = Receiver.GetComponent<CharSkillCtr>();
        Animator receiverAnimator = Receiver.GetComponent<Animator>();
        CharInstanceModel receiverStatus = Receiver.GetComponent<CharInstanceModel>();
        // Receivers that are already grasped, or in a dead skill, are rejected as well.
        if (receiverCtr == null || receiverAnimator == null || receiverSkill == null || receiverStatus == null || receiverCtr.IsGrasped || receiverCtr.GetCharStateParams().m_IsInDeadSkill)
        {
            Debug.Log("BoundFloat faild!");
            return;
        }

        // FloatForce is cut to an int to become the knockback force. The timing, tolerance and
        // combo arguments are passed through unchanged.
        if (receiverCtr.roleEntity != null && receiverCtr.roleEntity.ActivityRange == SpaceRange.Air)
        {
            SkillEventsAct.Knockback(Launcher, Receiver, (int)FloatForce, Distance, LastTime, MoveTime, true, SpeedChange, IsJudgeTorlence, isRelatedCombo, MaxForce, MinForce, attackForward);
            return;
        }
        // A receiver without a roleEntity does not count as a ground NPC here.
        if (isInvalidOfGroundNPC && receiverCtr.roleEntity != null && receiverCtr.roleEntity.ActivityRange == SpaceRange.Ground && receiverCtr.GetCharStateParams().m_FloatPara == 0)
            return;
        // The tolerance test runs only while m_FloatPara is 0; with any other value it is skipped
        // and the knock-up goes ahead.
        if (receiverCtr.GetCharStateParams().m_FloatPara == 0)
        {
            if (IsJudgeTorlence == true)
            {
                if (isRelatedCombo == true)
                {
                    // Example: FloatForce 10, MinForce 2 and a combo count of 3 give 16. Adding
                    // the launcher's Sunder of 4 gives 20, and a MaxForce of 18 caps that at 18. A
                    // receiver with Tolerance 18 resists (>=), while 17 is knocked up.
                    float finalTolerance = FloatForce + MinForce * Status.GetCharComboCount(Receiver);
                    finalTolerance += Launcher.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Sunder;
                    if (finalTolerance > MaxForce)
                        finalTolerance = MaxForce;
                    if (receiverStatus.RoleStatus.FightAttribute.Tolerance >= finalTolerance)
                        return;
                }
                else
                {
                    // Without combo scaling the receiver resists when Tolerance >= FloatForce +
                    // launcher Sunder: for example, 10 + 4 means a Tolerance of 14 or more blocks
                    // the hit.
                    if (receiverStatus.RoleStatus.FightAttribute.Tolerance >= FloatForce + Launcher.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.Sunder)
                        return;
                }
            }
        }
        //被操控
        if (receiverStatus.IsHaveCurrentStatus(StatusFuncType.InvalidParaAndDel))
        {
            // Range(0, 100) on ints yields 0 to 99, so rolls of 50 to 99 cancel the hit, which is
            // half the outcomes.
            if (UnityEngine.Random.Range(0, 100) >= 50)
                return;
        }
        // Sleep is cleared only when present; ReboundKnife is cleared on every hit that gets this
        // far.
        if (receiverStatus.IsHaveCurrentStatus(StatusFuncType.Sleep))
        {
            Status.ClearCurrentStatusFuncEventList(StatusFuncType.Sleep, Receiver);
        }

        Status.ClearCurrentStatusFuncEventList(StatusFuncType.ReboundKnife, Receiver);
        //如果被击飞的对象，传入位置为NPC，而被击方为玩家
        if(Launcher.tag == "NPC" && Receiver.tag == "Player")
        {
            // Only an NPC launching a Player resets m_GravityLastTime to 0.
            receiverCtr.GetCharStateParams().m_GravityLastTime = 0;
        }
        
        // Unlike GraspTheCast, an unrecognized string here leaves the facing unchanged instead of
        // throwing. The None branch reads the launcher's CharCtr without a null check.
        if(attackForward == AttackForwad.None.ToString())
        {
            receiverCtr.SetCharForword(!Launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword, true, false, true);
        }
        else if(attackForward == AttackForwad.Left.ToString())
        {
            receiverCtr.SetCharForword(true, true, false, true);
        }
        else if(attackForward == AttackForwad.Right.ToString())
        {
            receiverCtr.SetCharForword(false, true, false, true);
        }
        // Same order as in GraspTheCast: end the skill and reset jump state before the animation
        // is played.
        receiverSkill.OnSkillEnds(null, true, false);
        receiverCtr.GetCharStateParams().m_InJumpping = false;
        receiverCtr.GetCharStateParams().m_JumpTimes = 0;
        // A paralysed receiver keeps its current clip, but the BoundFloat bool, timers and moves
        // below are still applied.
        if (!receiverStatus.IsHaveCurrentStatus(StatusFuncType.Paralysis))
            receiverAnimator.Play("BoundFloat", 0, 0f);
        receiverCtr.GetCharStateParams().m_BoundFloatLastTime = LastTime;
        // The target height is absolute, not relative: a receiver at y = 2 with Height 3 gets a
        // target of 5.
        receiverCtr.GetCharStateParams().m_BoundFloatTargetHeight = Receiver.transform.position.y + Height;

        receiverAnimator.SetBool("BoundFloat", true);
       
        if (receiverCtr.roleEntity == null || receiverCtr.roleEntity.ActivityRange != SpaceRange.Air)
        {
            // Upward push of Height over 0.1 s, followed by the horizontal move over MoveTime;
            // only the X move passes true as the final argument.
            receiverCtr.SetForceMove(Height, 0, 0.1f, false, CharForceMoveType.Y, true, false);
            receiverCtr.SetForceMove(Distance, SpeedChange, MoveTime, false, CharForceMoveType.X, true, true);
        }
        // BoundFloatTrigger statuses fire last, after all knock-up state has been set.
        Status.TriggerStatus(StatusFuncType.BoundFloatTrigger, Launcher, Receiver, null);
    }

    /// <summary>
    /// 由脚本执行对角色施加外力
    /// </summary>
    /// <param name="Receiver"></param>
    /// <param name="ForceDir"></param>
    /// <param name="Force"></param>
    /// <param name="RelativeStr"></param>
    static public void AddForceToTargets(GameObject Launcher, GameObject Receiver, Vector3 ForceDir, float Force, string RelativeStr)
    {
        // Only Character-layer receivers get a push.
        if (Receiver.layer != (int)ModelLayer.Character)
            return;
        if(Launcher == null || Receiver == null)
        {
            Debug.Log("AddForceToTargets has some invalid params");
            return;
        }
        Rigidbody rrigidbody = Receiver.GetComponent<Rigidbody>();
        if(rrigidbody == null)
        {
            Debug.Log("Can not find Rigidbody in GameObject: " + Receiver);
            return;
        }
        // Velocity is zeroed first, so the force acts from rest. A RelativeStr that matches none
        // of the three modes leaves the receiver stopped, with no force.
        rrigidbody.velocity = Vector3.zero;
        if (RelativeStr == "World")
        {
            rrigidbody.AddForce(ForceDir * Force);
        }
        else if (RelativeStr == "Forword")
        {
            //ForceDir 方向根据释放者朝向来决定
            Vector3 dir = Receiver.transform.position - Launcher.transform.position;
            // In Forword mode a receiver at or right of the launcher keeps ForceDir, and one on
            // the left has x mirrored. For example, (1, 0.5, 0) becomes (-1, 0.5, 0), so positive
            // x always points away from the launcher.
            if (dir.x >= 0)
            {
                rrigidbody.velocity = Vector3.zero;
                rrigidbody.AddForce(ForceDir * Force);
            }
            else
            {
                //反方向
                ForceDir = new Vector3(-1 * ForceDir.x, ForceDir.y, ForceDir.z);
                rrigidbody.velocity = Vector3.zero;
                rrigidbody.AddForce(ForceDir * Force);
            }
        }
        else if (RelativeStr == "Backword")
        {
            // In Backword mode the sides are swapped: a receiver left of the launcher keeps
            // ForceDir and one at or right of it is mirrored, so positive x points toward the
            // launcher.
            if ((Receiver.transform.position - Launcher.transform.position).x < 0)
            {
                rrigidbody.velocity = Vector3.zero;
                rrigidbody.AddForce(ForceDir * Force);
            }
            else
            {
                ForceDir = new Vector3(-1 * ForceDir.x, ForceDir.y, ForceDir.z);
                rrigidbody.velocity = Vector3.zero;
                rrigidbody.AddForce(ForceDir * Force);
            }
        }
    }

    /// <summary>
    /// 由脚本执行对释放技能者，施加外力
    /// </summary>
    /// <param name="Launcher"></param>
    /// <param name="Receiver"></param>
    /// <param name="ForceDir"></param>
    /// <param name="Force"></param>
    /// <param name="RelativeStr"></param>
    static public void AddForceToSelf(GameObject Launcher, GameObject Receiver, Vector3 ForceDir, float Force, string RelativeStr)
    {
        // Launchers on the CharacterPart layer are refused.
        if(Launcher.gameObject.layer == (int)ModelLayer.CharacterPart)
        {
            Debug.Log("can not addforce to self when launcher is a bosspart!");
            return;
        }
        // The log names Receiver, although the Rigidbody that was looked up belongs to Launcher.
        Rigidbody rrigidbody = Launcher.GetComponent<Rigidbody>();
        if (rrigidbody == null)
        {
            Debug.Log("Can not find Rigidbody in GameObject: " + Receiver);
            return;
        }
        Vector3 final_force = ForceDir;
        // Forword and Backword choose by the sign of the launcher's forward.z. When z is exactly
        // 0, neither mirror applies and ForceDir is kept.
        if (RelativeStr == "Forword")
        {
            //ForceDir 方向根据释放者朝向来决定
            if (Launcher.transform.forward.z > 0)
            {
                final_force = ForceDir;
            }
            else if (Launcher.transform.forward.z < 0)
            {
                //反方向
                final_force = new Vector3(-1 * ForceDir.x, ForceDir.y, ForceDir.z);
            }
        }
        else if (RelativeStr == "Backword")
        {
            //ForceDir 方向根据释放者朝向来决定
            if (Launcher.transform.forward.z < 0)
            {
                final_force = ForceDir;
            }
            else if (Launcher.transform.forward.z > 0)
            {
                //反方向
                final_force = new Vector3(-1 * ForceDir.x, ForceDir.y, ForceDir.z);
            }
        }
        else if (RelativeStr == "World")
        {
            final_force = ForceDir;
        }
        rrigidbody.velocity = Vector3.zero;
        // This check overrides the branch results whenever CharCtr reports IsCharForword false:
        // final_force is set to ForceDir with x mirrored, even in World mode. It also needs a
        // CharCtr on the launcher.
        if(Launcher.GetComponent<CharCtr>().GetCharStateParams().IsCharForword == false)
        {
            final_force = new Vector3(-1 * ForceDir.x, ForceDir.y, ForceDir.z);
        }
        // Force is ForceDir scaled by Force, applied after velocity was zeroed at the line above.
        rrigidbody.AddForce(final_force * Force);
    }

    /// <summary>
    /// 由脚本执行锁定对象坐标
    /// </summary>
    /// <param name="ActChar"></param>
    /// <param name="LockDir"></param>
    /// <param name="LockLastFream"></param>
    static public void LockPos(GameObject ActChar, string LockDir, int LockLastFream)
    {
        Rigidbody rigbody = ActChar.GetComponent<Rigidbody>();
        CharCtr charCtr = ActChar.GetComponent<CharCtr>();
        if(rigbody == null || charCtr == null)
        {
            Debug.Log("LockPosError!");
            return;
        }
        // Constraints are replaced, not added to: Z position and rotation are frozen, and any
        // earlier position locks are dropped before the x and y options below.
        rigbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        if (LockDir == "x")
        {
            rigbody.constraints |= RigidbodyConstraints.FreezePositionX;
        }
        else if(LockDir == "y")
        {
            rigbody.constraints |= RigidbodyConstraints.FreezePositionY;
        }
        else if(LockDir == "xy")
        {
            rigbody.constraints |= RigidbodyConstraints.FreezePositionX;
            rigbody.constraints |= RigidbodyConstraints.FreezePositionY;
        }
        else
        {
            // On an unknown LockDir the Z and rotation locks above stay set, and the frame count
            // is still stored.
            Debug.Log("Invalid LockPos Params in GameObject: " + ActChar.name);
        }
        // The lock duration, counted in frames, is kept in the character's state params.
        charCtr.GetCharStateParams().m_LockPosLastFream = LockLastFream;
    }

    /// <summary>
    /// 由技能执行镜头聚焦
    /// </summary>
    /// <param name="Launcher"></param>
    /// <param name="FocusRelativePos"></param>
    /// <param name="FocusLastTime"></param>
    static public void CameraFocus(GameObject Launcher, Vector3 FocusRelativePos, float FocusLastTime)
    {
        // 这两个条件的意思应该是：只有角色才能调用
        if (Launcher.layer != (int)ModelLayer.Character || Launcher.tag != "Player")
            return;
        GamePlayCameraCtr cameraCtr;
        try
        {
            // The catch turns any exception from finding the camera or its component into a log
            // and an early return. A missing component alone returns null without throwing, and
            // cameraCtr would then be null below.
            cameraCtr = LWeather.GetGateCamera().GetComponent<GamePlayCameraCtr>();
        }
        catch
        {
            Debug.Log("Faid to find main camera!");
            return;
        }
        // Focuses on the launcher for FocusLastTime at the given offset, with a fixed 0.8 argument
        // and two true flags.
        cameraCtr.SetCameraFocus(Launcher, FocusLastTime, FocusRelativePos, true, 0.8f, true);
    }

    /// <summary>
    /// 由技能执行镜头主动移动，采用Animator实现
    /// </summary>
    /// <param name="Animatorname"></param>
    static public void CameraAnimator(string Animatorname)
    {
        // Unlike CameraFocus, a null camera is logged here instead of being caught.
        GameObject camera = LWeather.GetGateCamera();
        if (camera == null)
        {
            Debug.Log("MainCamera can not be find?");
            return;
        }
        // An Animator is added when the camera has none, so the controller can always be assigned.
        Animator camera_animator = camera.GetComponent<Animator>();
        if (camera_animator == null)
        {
            camera_animator = camera.AddComponent<Animator>();
        }
        else
        {
            camera_animator = camera.GetComponent<Animator>();
        }
        // Controllers load from the "Camera clip/" folder by name. When loading fails, the log
        // fires and null is still assigned, which clears the camera's controller.
        RuntimeAnimatorController rac = RENNETIXResource.Load("Camera clip/" + Animatorname) as RuntimeAnimatorController;
        if (rac == null)
        {
            Debug.Log("can not load CameraClip" + Animatorname);
        }
        camera_animator.runtimeAnimatorController = rac;
    }

    /// <summary>
    /// 播放去色
    /// </summary>
    /// <param name="LastTime"></param>
    static public void PlayNegativeColor(float LastTime, bool isRealTime = false)
    {
        // Colour correction is handed to the shared EffectMgr, with isRealTime passed through
        // unchanged.
        EffectMgr sharedEffectMgr = SharedBattleCtr.GetSharedEffectMgr();
        if (sharedEffectMgr == null)
        {
            Debug.Log("Can not find EffectMgr in SharedBattleCtr");
            return;
        }
        sharedEffectMgr.PlayColorCorrectEff(LastTime, isRealTime);
    }

    /// <summary>
    /// 解析EventParams的参数并返回正确的events
    /// </summary>
    /// <returns></returns>
    static public SkillEventAnalysisInfo EventParamsAnalysis(string EventParams)
    {
        // Layout: optional area fields and '@', then the event name and comma-separated params,
        // then an optional ':' and the EventID. One ':' sets EventID through int.Parse, which
        // throws on non-digits. Two or more ':' return null.
        SkillEventAnalysisInfo ret = new SkillEventAnalysisInfo();
        string[] mainsplit_result = EventParams.Split(':');
        if (mainsplit_result.Length == 2)
        {
            ret.EventID = int.Parse(mainsplit_result[1]);
        }
        else if (mainsplit_result.Length != 1)
        {
            Debug.Log("Invalid Event Params: " + EventParams);
            return null;
        }


        // Example: "Circle,2.5,3,0.5,0@Hit,10,20:7" gives area Circle, lifetime 2.5, limit 3,
        // interval 0.5, scene break 0, EventName Hit, params "10" and "20", and EventID 7. More
        // than one '@' returns null.
        string[] subsplit_result = mainsplit_result[0].Split('@');
        if(subsplit_result.Length == 2)
        {
            //这是一个基于区域判定的事件
            ret.BaseOnArea = true;
            // The first five area fields are required; a shorter list throws on indexing. Floats
            // are parsed with the invariant culture, while ints and bools use the defaults.
            string[] left_str_params = subsplit_result[0].Split(',');
            string[] right_str_params = subsplit_result[1].Split(',');
            ret.AreaParams = new AreaParamsInfo();
            ret.AreaParams.m_AreaName = left_str_params[0];
            ret.AreaParams.m_LifeTime = float.Parse(left_str_params[1], CultureInfo.InvariantCulture);
            ret.AreaParams.m_LimitEffCount = int.Parse(left_str_params[2]);
            ret.AreaParams.m_EffInterval = float.Parse(left_str_params[3], CultureInfo.InvariantCulture);
            ret.AreaParams.m_SceneBreakParam = int.Parse(left_str_params[4]);
            //只有在超出参数长度的时候才会取默认参数
            if (left_str_params.Length > 5 && !string.IsNullOrEmpty(left_str_params[5]))
            {
                ret.AreaParams.m_IsDestroyParent = bool.Parse(left_str_params[5]);
            }
            if (left_str_params.Length > 6 && !string.IsNullOrEmpty(left_str_params[6]))
            {
                ret.AreaParams.m_TriggerCountLimit = int.Parse(left_str_params[6]);
            }
            if (left_str_params.Length > 7 && !string.IsNullOrEmpty(left_str_params[7]))
            {
                ret.AreaParams.m_IsFriendlyEvent = bool.Parse(left_str_params[7]);
            }
            if (left_str_params.Length > 8 && !string.IsNullOrEmpty(left_str_params[8]))
            {
                ret.AreaParams.m_IsKnockDownEvent = bool.Parse(left_str_params[8]);
            }
            if (left_str_params.Length > 9 && !string.IsNullOrEmpty(left_str_params[9]))
            {
                ret.AreaParams.m_IsNeedRayJudge = bool.Parse(left_str_params[9]);
            }
            if (left_str_params.Length > 10 && !string.IsNullOrEmpty(left_str_params[10]))
            {
                ret.AreaParams.m_ParentNode = left_str_params[10];
            }
            if (left_str_params.Length > 11 && !string.IsNullOrEmpty(left_str_params[11]))
            {
                ret.AreaParams.m_IsContainsSelfByFriendly = bool.Parse(left_str_params[11]);
            }

            if (right_str_params.Length < 1)
            {
                Debug.Log("Invalid Event Params: " + EventParams);
                return null;
            }
            // The first field after '@' is the event name, and the rest are appended as raw
            // strings in their original order.
            ret.EventName = right_str_params[0];
            for (int i = 1; i < right_str_params.Length; i++)
            {
                ret.EventParams.Add(right_str_params[i]);
            }
        }
       else if(subsplit_result.Length == 1)
        {
            //这是一个与范围无关的事件
            ret.BaseOnArea = false;
            string[] leftstr_results = subsplit_result[0].Split(',');
            if (leftstr_results.Length < 1)
            {
                Debug.Log("Invalid Event Params: " + EventParams);
                return null;
            }
            // For example, "Shake,0.3" gives EventName Shake with the single param "0.3".
            ret.EventName = leftstr_results[0];
            for (int i = 1; i < leftstr_results.Length; i++)
            {
                ret.EventParams.Add(leftstr_results[i]);
            }
        }
        else
        {
            Debug.Log("Invalid Event Params: " + EventParams);
            return null;
        }
        return ret;
    }
}
