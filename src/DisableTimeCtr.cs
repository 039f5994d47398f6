/*
 * For the hit-reaction states Interupt0, Interupt1 and CrouchInterupt, rescales the animator so
 * the clip lasts as long as the character's disable time. This happens once per m_StartInterupt
 * request, and any exception along the way is caught and logged.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

/// <summary>
/// 浮空受击动作时间控制
/// </summary>
public class DisableTimeCtr : StateMachineBehaviour {
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }
        // Reads the length of the state being entered.
        float curAnimatorTime = stateInfo.length;
        if (stateInfo.IsName("Interupt0") || stateInfo.IsName("Interupt1") || stateInfo.IsName("CrouchInterupt")) {
            #region 空中打击动作速度控制
            try {
                if (animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_StartInterupt) {
                    float disableTime = animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_DisableLastTime;

                    // For example, a 0.6 s clip with m_DisableLastTime 1.2 gives speed 0.5, so the
                    // clip plays over 1.2 s; the flag is then cleared.
                    animator.speed = curAnimatorTime / disableTime * 1.0f;
                    animator.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_StartInterupt = false;
                }
            } catch {
                Debug.Log("Start Interupt Faild in Script: DisableTimeCtr, GameObject: " + animator.gameObject.name);
            }
            #endregion
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }
    }
}
