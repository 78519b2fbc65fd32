/*
 * Shows one tutorial tip and stores in OptionsService whether that tip stays hidden, based on a
 * toggle that starts checked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialWindowCanvas : MonoBehaviour
{
    private TutorialTip tutorialTip;
    private Toggle hideTutorialToggle;

    private void Awake()
    {
        hideTutorialToggle = transform.Find("GenericWindow/HideTutorialToggle").GetComponent<Toggle>();
        // Starts checked, so a tip counts as hidden unless the player unticks the toggle.
        hideTutorialToggle.isOn = true;

        Text titleText = transform.Find("GenericWindow/Title").GetComponent<Text>();
        titleText.text = TextManager.TutorialTipTitle();
    }

    public void Initialize(TutorialTip tutorialTip, bool withSound = true)
    {
        this.tutorialTip = tutorialTip;

        Text description = transform.Find("GenericWindow/Description").GetComponent<Text>();
        description.text = TextManager.TutorialTipText(tutorialTip);

        if (withSound)
        {
            Utils.PlayEffectAudioSource(GetComponent<AudioSource>());
        }

        // Saves the toggle state as soon as the tip is shown; calling HideTutorial again later
        // saves any new value.
        HideTutorial();
    }

    public void HideTutorial()
    {
        OptionsService.SetTutorialTipHidden(tutorialTip, hideTutorialToggle.isOn);
    }
}
