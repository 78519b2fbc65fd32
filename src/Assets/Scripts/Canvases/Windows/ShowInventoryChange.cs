/*
 * Keeps the Animator's Showing bool true while the state this behaviour is attached to plays, and
 * sets it false once that state exits.
 */
using UnityEngine;

public class ShowInventoryChange : StateMachineBehaviour {

    public ShowInventoryChange() {
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.SetBool("Showing", true);
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.SetBool("Showing", false);
	}
}
