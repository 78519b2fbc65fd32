using UnityEngine;

// Analytics are posted only with the player's consent (AnalyticsService)
public class PrivacySettingsWindowCanvas : MonoBehaviour
{
    public void AcceptButton()
    {
        OptionsService.AnalyticsConsent = true;
        Destroy(gameObject);
    }

    public void RefuseButton()
    {
        OptionsService.AnalyticsConsent = false;
        Destroy(gameObject);
    }
}
