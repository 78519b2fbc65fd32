/*
 * Button handlers that each log which social icon was clicked to AnalyticsService and then open
 * the matching external page with Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialButton : MonoBehaviour {

    public SocialButton() {
	}


	public void OpenFacebookPage() {
		AnalyticsService.SocialIconClicked(AnalyticsService.SocialType.FB);
		Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
	}

	public void OpenTwitterProfile() {
		AnalyticsService.SocialIconClicked(AnalyticsService.SocialType.TWITTER);
		Application.OpenURL("https://twitter.com/ExampleGamePage");
	}

	public void OpenDrabelorWebsite() {
		AnalyticsService.SocialIconClicked(AnalyticsService.SocialType.SITE);
		Application.OpenURL("https://game-studio.example");
	}
}
