/*
 * Resumes play in the phase stored in the current game. A NULL phase starts a fresh day through
 * GoToStartDay, while StartDay, MainGame and EndDay use the Load variants, which also raise the
 * Load flag. Any other phase leaves the animator unchanged.
 */
using UnityEngine;

public class MGD_GameStart : StateMachineBehaviour {
  public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    if (GameManager.Instance.Game.GamePhase == GamePhase.NULL) {
      MainGameDirector.Instance.GoToStartDay();
    } else if (GameManager.Instance.Game.GamePhase == GamePhase.StartDay) {
      MainGameDirector.Instance.LoadStartDay();
    } else if (GameManager.Instance.Game.GamePhase == GamePhase.MainGame) {
      MainGameDirector.Instance.LoadMainGame();
    } else if (GameManager.Instance.Game.GamePhase == GamePhase.EndDay) {
      MainGameDirector.Instance.LoadEndDay();
    }
  }
}
