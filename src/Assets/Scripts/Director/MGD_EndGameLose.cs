/*
 * On entering this animator state, loads the losing end-game level.
 */
using UnityEngine;

public class MGD_EndGameLose : StateMachineBehaviour {
  public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    LevelManager.Instance.LoadEndGameLose();
  }
}
