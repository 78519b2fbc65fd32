/*
 * Fills the player info panel from the current game when it starts: the nickname, a fame slider
 * spanning the current level's band, and a reputation slider coloured by level. The two slider
 * methods are public and can be called again to refresh the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PCInfo : MonoBehaviour {

    /* Riferimenti agli oggetti GameObject slider */
    [SerializeField]
    private GameObject pcName, currentLevelObject, nextLevelObject, reputationSliderObject, goPremiumButton;

    void Start() {
        this.SetCurrentLevelSlider();
        this.SetCurrentReputationSlider();

        this.pcName.GetComponent<Text>().text = GameManager.Instance.Game.Pc.Nickname;
    }

    /** Imposta il valore dello Slider calcolando la progressione di esperienza. */
    public void SetCurrentLevelSlider() {
        Slider currentSlider = this.currentLevelObject.GetComponent<Slider>();
        PCLevel currentLevel = GameManager.Instance.Game.Level;
        int currentFame = GameManager.Instance.Game.FamePoints;
        currentSlider.minValue = PCLevelMethods.GetMinimumPointsForLevel(currentLevel);
        int maxFame = 0;
        // The slider runs from the current level's threshold to the next level's, with the next
        // level taken as the enum value plus one. At GRANDMASTER there is no next level, so the
        // fixed fame maximum is used and the next-level label is hidden.
        if (currentLevel != PCLevel.GRANDMASTER) {
            PCLevel nextLevel = currentLevel + 1;
            maxFame = PCLevelMethods.GetMinimumPointsForLevel(nextLevel);
            this.nextLevelObject.SetActive(true);
            this.nextLevelObject.transform.GetComponentInChildren<Text>().text = PCLevelMethods.GetLocalizedDescription(nextLevel);
        } else {
            maxFame = PCLevelMethods.MAXIMUM_FAME_POINTS;
            this.nextLevelObject.SetActive(false);
        }
        currentSlider.maxValue = maxFame;
        this.currentLevelObject.transform.Find("FillMask/FillArea").transform.GetComponentInChildren<Text>().text = PCLevelMethods.GetLocalizedDescription(currentLevel) + '\n' + TextManager.ExperienceSlider(currentFame, maxFame);
        // Set after the range so the value is clamped to the new bounds.
        currentSlider.value = GameManager.Instance.Game.FamePoints;
        // The premium button is shown only at MASTER.
        this.goPremiumButton.SetActive(currentLevel == PCLevel.MASTER);
    }

    /// <summary>
    /// Reputation uses a fixed range; the background and the fill take two variants of the level's
    /// colour, and the label shows the level name.
    /// </summary>
    public void SetCurrentReputationSlider() {
        Slider reputationSlider = this.reputationSliderObject.GetComponent<Slider>();
        PCReputation reputationLevel = GameManager.Instance.Game.ReputationLevel;
        reputationSlider.minValue = PCReputationMethods.MINIMUM_REPUTATION_POINTS;
        reputationSlider.maxValue = PCReputationMethods.MAXIMUM_REPUTATION_POINTS;
        reputationSlider.value = GameManager.Instance.Game.Reputation;
        this.reputationSliderObject.transform.Find("Background").GetComponent<Image>().color = PCReputationMethods.GetColor(reputationLevel, true);
        this.reputationSliderObject.transform.Find("FillMask/FillArea/Fill").GetComponent<Image>().color = PCReputationMethods.GetColor(reputationLevel, false);
        this.reputationSliderObject.transform.Find("FillMask/FillArea").transform.GetComponentInChildren<Text>().text = TextManager.GetReputationLevelName(reputationLevel);
    }
}
