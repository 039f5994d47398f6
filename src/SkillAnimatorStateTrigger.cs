/*
 * Marks the character as casting a skill through CharSkillCtr while this state plays: the flag is
 * set on entry and cleared on exit. Objects without CharSkillCtr are left alone, and neither call
 * runs while the game is stopped.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

/// <summary>
/// 触发进入某个动作时的事件 设置角色是否在放技能的状态
/// </summary>
public class SkillAnimatorStateTrigger : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }
        CharSkillCtr skillCtr = animator.gameObject.GetComponent<CharSkillCtr>();
        if (skillCtr != null) {
            //设置角色正在释放技能
            skillCtr.SetInSkill(true);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }
        CharSkillCtr skillCtr = animator.gameObject.GetComponent<CharSkillCtr>();
        if (skillCtr != null) {
            skillCtr.SetInSkill(false);
        }
    }
}
