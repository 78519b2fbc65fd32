/*
 * Runs end-of-day setup when this animator state is entered. It clears the NPC renderer list,
 * frees unused assets and initializes the end-day manager, then opens at most one popup window.
 */
using UnityEngine;

public class MGD_EndDay : StateMachineBehaviour {
  private const int RATE_US_DAYS = 60;
  
  public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    NPCRenderer.Instance.ClearSsList();
    Resources.UnloadUnusedAssets();
    EndDayManager.Instance.Initialize();
    if (!OptionsService.IsTutorialTipHidden(TutorialTip.END_DAY)) {
      GameObject go = Instantiate(AssetBundleManager.Instance.GetTutorialWindow());
      go.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.END_DAY, true);
    } else if (Utils.IsMobilePlatformOrTarget() && !OptionsService.RateUsDisplayed && GameManager.Instance.Game.Day % RATE_US_DAYS == 0) {
      // Reached only when the end-day tip is hidden. On mobile, the rating window opens on days
      // that are multiples of RATE_US_DAYS, e.g. day 120 gives 120 % 60 == 0.
      Instantiate(AssetBundleManager.Instance.GetRateUsWindow());
    }
  }
}
