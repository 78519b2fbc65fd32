/*
 * Button handlers that log a ROADMAP or PRIVACY click with AnalyticsService, then open the
 * matching external page.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisclaimerWindowCanvas : MonoBehaviour {
    public void RoadmapButton() {
        AnalyticsService.SocialIconClicked(AnalyticsService.SocialType.ROADMAP);
        Application.OpenURL("https://trello.com/b/ROADMAP_BOARD_ID");
    }

    public void PrivacyButton() {
        AnalyticsService.SocialIconClicked(AnalyticsService.SocialType.PRIVACY);
        Application.OpenURL("https://gamestudio.example/privacy-policy");
    }
}
