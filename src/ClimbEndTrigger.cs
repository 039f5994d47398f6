/*
 * Brackets an animator state with the character's climb-end calls: ClimbEndBegin on entry, skipped
 * while the game is stopped, and ClimbEndEnd on exit, which has no stop check.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;

public class ClimbEndTrigger : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (LGame.IsStop) {
            return;
        }
        animator.gameObject.GetComponent<CharCtr>().ClimbEndBegin();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.gameObject.GetComponent<CharCtr>().ClimbEndEnd();
    }
}
