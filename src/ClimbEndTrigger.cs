using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// Tells CharCtr when the climb-end state starts and ends.
/// </summary>
public class ClimbEndTrigger : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }
        var obj = animator.gameObject;
        obj.GetComponent<CharCtr>().ClimbEndBegin();
    }

    /// <summary>
    /// Exit is not blocked by LGame.IsStop, so the climb-end state is always cleared.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        var obj = animator.gameObject;
        obj.GetComponent<CharCtr>().ClimbEndEnd();
    }
}
