/*
 * On entering the start-day state, initializes the start-day manager with the animator's Load flag
 * and then the scene's StartDayCanvass. It also shows the start-day tutorial window unless that
 * tip is hidden.
 */
using UnityEngine;

public class MGD_StartDay : StateMachineBehaviour {
  public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    StartDayManager.Instance.Initialize(animator.GetBool("Load"));
    FindObjectOfType<StartDayCanvass>().Initialize();
    if (!OptionsService.IsTutorialTipHidden(TutorialTip.START_DAY)) {
      GameObject go = Instantiate(AssetBundleManager.Instance.GetTutorialWindow());
      go.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.START_DAY, true);
    }
  }
}
