/*
 * Runs a window that offers a rewarded ad for a free gift. Initialize stores the RewardAdAsset
 * whose reward is granted later and fills in the window, and OkButton asks AdsManager to show the
 * ad. The outcome comes back through RewardEventAdIsOK or RewardEventAdIsNotOK. A successful ad
 * resolves the reward effect, shows the result in a generic window and swaps the asset's ad button
 * for its X text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardAdWindowCanvas : MonoBehaviour {

	private bool buttonPressed;

	[SerializeField]
	private GameObject RewardNotOkWindowPrefab;

	private RewardAdAsset rewardAd;

	public RewardAdWindowCanvas() {
	}

	public void Initialize(RewardAdAsset rewardAd) {
		this.rewardAd = rewardAd;
		transform.Find("GenericWindow/Title").GetComponent<Text>().text = TextManager.GetRewardEffectTitle();
		transform.Find("GenericWindow/Description").GetComponent<Text>().text = TextManager.GetRewardEffectDescription();
		transform.Find("GenericWindow/GiftImage").GetComponent<Image>().sprite = AssetBundleManager.Instance.GetHolidayContent(HolidayType.XMAS, 1);
	}

	public void OkButton() {
		if (!buttonPressed) {
			buttonPressed = true;
			AdsManager.Instance.ShowRewardedAdForFreeGift();
			buttonPressed = false;
		}
	}

	/// <summary>
	/// Closes this window first. A close-button call stops there; otherwise the reward effect is
	/// applied and its result text goes into the shown description.
	/// </summary>
	public void RewardEventAdIsOK(bool byCloseButton = false) {
		Destroy(gameObject);
		
		if (!byCloseButton) {
			string result = DirectEventService.ResolveEventEffect(rewardAd.Reward.Effect, rewardAd.Reward.EffectValue);
			Utils.PlayEffectAudioSource(FindObjectOfType<RewardAdAsset>().GetComponent<AudioSource>());

			// Print result
			GameObject genericWindow = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
			genericWindow.GetComponent<GenericWindow>().PrintOnWindow(TextManager.RewardAdTitle(rewardAd.Reward), TextManager.RewardAdDescription(rewardAd.Reward, result), false, false);
			
			// Destroy button and show x
			rewardAd.XText.SetActive(true);
			rewardAd.AdButtonObject.SetActive(false);
		}
	}
	
	public void RewardEventAdIsNotOK() {
		GameObject connectionWindow = Instantiate(RewardNotOkWindowPrefab);
		connectionWindow.GetComponent<ConnectionProblemWindowCanvas>().Initialize(ConnectionGamePhase.REWARD_AD);
	}

	/// <summary>
	/// buttonPressed stays true after this, so repeated taps before the object is destroyed do
	/// nothing.
	/// </summary>
	public void CancelButton() {
		if (!buttonPressed) {
			buttonPressed = true;
			Destroy(gameObject);
		}
	}
}
