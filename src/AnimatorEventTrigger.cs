/*
 * Drives a character's skill logic from its animator states, one frame at a time. On entering a
 * state it resolves the role name, looks up the skill bound to the state, fires skill-use tasks
 * and status triggers, and runs the update at once. Each update turns the state's normalized time
 * into a count of standard-length frames and hands every frame not yet handled to
 * LCharSkillExecutor, along with the emphasis ID in effect. On exit it restores the stand-by type,
 * removes the skill-end sound and clears the disable time for two named states.
 */
using Assets.Scripts;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class AnimatorEventTrigger : StateMachineBehaviour {
    /// <summary>
    /// Cached on first entry and kept for later states; a related role name replaces the
    /// character's own name when one exists.
    /// </summary>
    private string charName = string.Empty;
    /// <summary>
    /// Last frame already executed in the current cycle; the next update runs the frames above it,
    /// up to the current one.
    /// </summary>
    int m_PreFrame;
    /// <summary>
    /// Set once a non-looping state has passed its end, so later updates return before executing
    /// anything.
    /// </summary>
    bool IsEnd;
    string m_CurrentStateName = string.Empty;
    /// <summary>
    /// Skill bound to the current state, or null when the state has none.
    /// </summary>
    ESkills skill;
    GameObject skillendSoundObj;
    CharActionCallBacks charActionCallBacks;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }

        charActionCallBacks = animator.gameObject.GetComponent<CharActionCallBacks>();
        CharInstanceModel charInsModel = animator.gameObject.GetComponent<CharInstanceModel>();
        if (charInsModel == null) {
            return;
        }

        if (stateInfo.IsName("StandBy")) {
            // Stand-by states 100 and 200 play the blade or gun skill-end sound, only for the
            // current player; the sound object is destroyed on exit.
            if (animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().StandbyState == 100f || animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().StandbyState == 200f) {
                if (animator.gameObject == LPlayerStatus.GetCurrentPlayer()) {
                    if (animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().StandbyState == 100f) {
                        skillendSoundObj = Sound.PlaySoundEffect("BladeSkillEnd", animator.gameObject.transform.position, false);
                    } else if (animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().StandbyState == 200f) {
                        skillendSoundObj = Sound.PlaySoundEffect("GunSkillEnd", animator.gameObject.transform.position, false);
                    }
                }
            }
        }

        IsEnd = false;
        m_PreFrame = 0;
        if (string.IsNullOrEmpty(charName)) {
            charName = animator.gameObject.GetComponent<CharCtr>().m_RoleName;
            string relatedRoleName = LPlayerStatus.GetSkillRelatedRoleName(charName);
            if (!string.IsNullOrEmpty(relatedRoleName)) {
                charName = relatedRoleName;
            }
        }
        m_CurrentStateName = Utility.GetAnimatorCurrentStateName(animator, stateInfo);
        // Skill keys are the state name and role name joined by "_"; without a match no skill
        // is set for this state.
        skill = null;
        if (LSkills.AllMotionList().ContainsKey(m_CurrentStateName + "_" + charName)) {
            skill = LSkills.AllMotionList()[m_CurrentStateName + "_" + charName];
        }
        if (skill != null) {
            // Skill-use tasks count only for the current player, while the status triggers below
            // run for any character.
            if (animator.gameObject == LPlayerStatus.GetCurrentPlayer()) {
                TaskContext context = new TaskContext();
                context.SetParamsValue("skillid", skill.ID);
                //技能任务
                LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.PlayerUseSkill);
                LPlayerTaskStatus.TaskExcuteSweep(context, TaskExcuteType.PlayerUseSkillWithState);
            }
            Status.TriggerReplaceSkillWaitingTime(animator.gameObject, m_CurrentStateName);
            Status.TriggerSkillSpecialEvent(animator.gameObject, skill.ID);

            //用于之后判断强化普通攻击
            if (m_CurrentStateName.Contains("CS")) {
                // When a CS state follows another, the previous one is kept as m_PreSkillName, and
                // m_SkillNameSaveTime is set to 0.5.
                if (animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_CurSkillName != null) {
                    animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_SkillNameSaveTime = 0.5f;
                    animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_PreSkillName = animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_CurSkillName;
                }
                animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_CurSkillName = m_CurrentStateName;
            }
        }
        animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_EndSkillStatus = false;
        // Running the update on entry processes the frames already reached at entry time instead
        // of waiting for the next update.
        OnStateUpdate(animator, stateInfo, layerIndex);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Objects named with "_Caster", and characters farther from the gate camera than their
        // DisableDistance, run no frames. m_PreFrame is left as it is, so frames missed this way
        // within one cycle all run on the next pass that gets through.
        if (animator.gameObject.name.Contains("_Caster")) {
            return;
        }
        if (LGame.IsStop) {
            return;
        }
        if (LWeather.GetGateCamera() == null) {
            return;
        }
        if (animator.gameObject.GetComponent<CharCtr>() == null) {
            return;
        }
        if (Vector3.Distance(animator.gameObject.transform.position, LWeather.GetGateCamera().transform.position) > animator.gameObject.GetComponent<CharCtr>().roleEntity.DisableDistance) {
            return;
        }

        if (string.IsNullOrEmpty(m_CurrentStateName)) {
            m_CurrentStateName = Utility.GetAnimatorCurrentStateName(animator, stateInfo);
        }
        CharInstanceModel charInsModel = animator.gameObject.GetComponent<CharInstanceModel>();
        if (charInsModel == null) {
            return;
        }
        if (animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().bLastFreamStop) {
            return;
        }
        if (stateInfo.normalizedTime > 1 && !stateInfo.loop && IsEnd) {
            return;
        }
        string roleName = string.Empty;
        if (animator.gameObject.GetComponent<CharCtr>() != null) {
            roleName = animator.gameObject.GetComponent<CharCtr>().m_RoleName;
        } else {
            roleName = animator.gameObject.name;
        }
        if (charActionCallBacks == null) {
            return;
        }

        // A zero or infinite length gives no usable frame count, so such states are skipped.
        if (stateInfo.length == 0) {
            return;
        }
        if (stateInfo.length == float.PositiveInfinity) {
            return;
        }
        // Example: a 1.2 s state at speed 1 with a standard frame time of 0.02 gives 60 frames; at
        // normalized time 2.25 the current frame is 0.25 × 60 = 15.
        float totalMvFrame = stateInfo.length * animator.speed / Utility.GetStandardFrameTime();
        float curMvFrame = (stateInfo.normalizedTime % 1) * totalMvFrame;
        // A non-looping state past its end is clamped to its last frame and marked ended. An exact
        // whole normalized time above 0 also counts as the last frame rather than frame 0. When a
        // looping state wraps, the current frame drops below m_PreFrame, so that pass runs no
        // frames and only resets m_PreFrame.
        if (stateInfo.normalizedTime > 1 && !stateInfo.loop) {
            curMvFrame = totalMvFrame;
            IsEnd = true;
        } else if (stateInfo.normalizedTime > 0 && stateInfo.normalizedTime % 1 == 0) {
            curMvFrame = totalMvFrame;
        }

        //获取指令的技能加重属性
        // 当前技能ID与角色名拼接得到的Key与技能模型的clipName属性相匹配，即是当前技能ID对应的某个指令
        List<IMRoleSkillCast> readySkillCasts = charInsModel.RoleStatus.SkillCastList.Where(c => c.CommandID != 0 && c.CurrentCoolingTime == 0).ToList();
        // The emphasis ID comes from the first ready command (nonzero CommandID, no cooldown)
        // whose SkillCode joined with the role name maps to a skill whose ClipName is this state.
        // Without such a command, the status layer supplies it for the state's skill; with no
        // skill either, it stays 0.
        IMRoleSkillCast imRoleSkillCast = null;
        foreach (IMRoleSkillCast cast in readySkillCasts) {
            StringBuilder stringbuild = new StringBuilder();
            stringbuild.Append(cast.SkillCode);
            stringbuild.Append("_");
            stringbuild.Append(charName);
            string skillKey = stringbuild.ToString();
            ESkills command = null;
            if (!LSkills.ListAllSkill().ContainsKey(skillKey)) {
                continue;
            } else {
                command = LSkills.ListAllSkill()[skillKey];
                if (command != null && command.ClipName == m_CurrentStateName) {
                    imRoleSkillCast = cast;
                    break;
                }
            }
        }
        int EmphasisID = 0;
        if (imRoleSkillCast == null) {
            if (skill != null) {
                EmphasisID = Status.GetSkillEmphasisID(animator.gameObject, skill.ID);
            }
        } else {
            EmphasisID = imRoleSkillCast.EmphasisID;
            //由于策划给的EmphasisID是通过处理给处理的，会出现在时间计算上超过跳跃最高点的情况。
            //所以这边这样处理
            CharStatesParams charStatesParams = null;
            if (animator.gameObject.GetComponent<CharCtr>() != null) {
                charStatesParams = animator.gameObject.GetComponent<CharCtr>().GetCharStateParams();
            }
            //兼容历史代码：给角色添加跳跃后六技能的一段跳标志
            if (charStatesParams != null) {
                if (imRoleSkillCast.SkillID == 55 &&//当前施放的技能是六技能
                    charStatesParams.m_JumpTimes == 0 &&//之前没有发生跳跃行为
                    charStatesParams.m_FloatPara > 0) {//修改了携带强化技能的跳跃高度参数
                    charStatesParams.m_JumpTimes = 1;//这样将会执行策划指定的技能强化，而一段跳，二段跳的跳跃高度都要被强化
                }
            }
        }
        // With m_PreFrame 10 and a current frame of 15.7, frames 11 to 15 each run once, and
        // m_PreFrame becomes 15.
        for (int i = 1; i <= curMvFrame - m_PreFrame; i++) {
            int HasExcuteFrameCount = m_PreFrame + i;//已经播放过的帧数
            LCharSkillExecutor.Executor(charActionCallBacks, charName, m_CurrentStateName, EmphasisID, HasExcuteFrameCount);
            if (skill != null) {
                Status.TriggerSkillEmphasis(animator.gameObject, skill.ID, HasExcuteFrameCount);//施放技能期间的技能状态触发任务
            }
        }
        m_PreFrame = (int)curMvFrame;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }
        CharCtr charCtr = animator.gameObject.GetComponent<CharCtr>();
        // Leaving StandBy while in stand-by state 100 or 200 puts back the role entity's own
        // StandByType.
        if (charCtr.GetCharStateParams().StandbyState == 100f || charCtr.GetCharStateParams().StandbyState == 200f) {
            if (stateInfo.IsName("StandBy")) {
                charCtr.SetStandbyState((int)charCtr.roleEntity.StandByType);
            }
        }
        if (skillendSoundObj != null) {
            GameObject.Destroy(skillendSoundObj);
        }
        //雷公炮技能结束 设置普攻间隔
        if (stateInfo.IsName("CS_Lachesis_30031") || stateInfo.IsName("CS_Lachesis_30041")) {
            charCtr.GetCharStateParams().m_DisableLastTime = 0;
        }
    }
}
