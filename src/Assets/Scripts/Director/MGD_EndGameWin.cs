/*
 * On entering this animator state, loads the winning end-game level.
 */
using UnityEngine;

public class MGD_EndGameWin : StateMachineBehaviour {
  public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    LevelManager.Instance.LoadEndGameWin();
  }
}
