/*
 * On entering the main-game state, initializes the NPC queue with the animator's Load flag.
 */
using UnityEngine;

public class MGD_MainGame : StateMachineBehaviour {
  public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    NPCQueue.Instance.Initialize(animator.GetBool("Load"));
  }
}
