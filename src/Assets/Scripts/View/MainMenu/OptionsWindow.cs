/*
 * Options panel. Awake caches its controls by child path, Start copies the saved options into
 * them, and each button or toggle handler writes its change back through OptionsService and plays
 * a click. Volume steps are stored first, and the slider then shows the stored value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OptionsWindow : MonoBehaviour {
    [SerializeField]
    private GameObject quitWindowCanvasPrefab;
    [SerializeField]
    private GameObject PrivacySettingsWindowCanvasPrefab;
    public AudioClip ticSound;
    public AudioClip buttonSound;
    
    private AudioSource sfx;
    private Slider fxSlider, musicSlider;
    private Toggle skipAnimationToggle;
    private Toggle showBetaUpdatesToggle;
    private Image hideTutorialButton, showTutorialButton;
    /// <summary>
    /// Selected and unselected colours mark which tutorial button matches the current setting.
    /// </summary>
    private static Color32 selectedButtonColor = new Color32(107, 190, 97, 255);
    private static Color32 unselectedButtonColor = new Color32(199, 58, 40, 255);
    /// <summary>
    /// Volume step per press; from 0 it takes 20 presses to reach 1.
    /// </summary>
    private const float VOLUME_INCREMENT = 0.05f;
    /// <summary>
    /// Values the UI passes to ButtonMore and ButtonLess to choose which volume to change.
    /// </summary>
    private const string FX_BUTTON = "FX", MUSIC_BUTTON = "MUSIC";
    private GameObject showBetaUpdateField;
    private GameObject showPrivacySettingsButton;

    /// <summary>
    /// Every path is a child of this object; if a child is renamed, the lookup throws here.
    /// </summary>
    void Awake() {
        this.sfx = GetComponent<AudioSource>();
        this.fxSlider = transform.Find("FXVolume/Slider").GetComponent<Slider>();
        this.musicSlider = transform.Find("MusicVolume/Slider").GetComponent<Slider>();
        this.skipAnimationToggle = transform.Find("SkipAnimation/Toggle").GetComponent<Toggle>();
        this.showBetaUpdatesToggle = transform.Find("ShowBetaUpdates/Toggle").GetComponent<Toggle>();
        this.hideTutorialButton = this.transform.Find("HideTutorialButton").GetComponent<Image>();
        this.showTutorialButton = this.transform.Find("ShowTutorialButton").GetComponent<Image>();
        this.showBetaUpdateField = transform.Find("ShowBetaUpdates").gameObject;
        this.showPrivacySettingsButton = transform.Find("PrivacySettingsButton").gameObject;
    }

    void Start() {
        this.fxSlider.value = OptionsService.EffectsVolume;
        this.musicSlider.value = OptionsService.MusicVolume;
        this.skipAnimationToggle.isOn = OptionsService.SkipQueue;
        this.showBetaUpdatesToggle.isOn = OptionsService.ShowBetaUpdates;

        // A button is marked selected only when every tip is in its state, so when tips are mixed
        // both buttons show unselected.
        if (OptionsService.AllTutorialTipsAreHidden()) {
            this.hideTutorialButton.color = selectedButtonColor;
        } else {
            this.hideTutorialButton.color = unselectedButtonColor;
        }

        if (OptionsService.AllTutorialTipsAreVisible()) {
            this.showTutorialButton.color = selectedButtonColor;
        } else {
            this.showTutorialButton.color = unselectedButtonColor;
        }

        // Hidden when the active scene is already the main menu.
        if(SceneManager.GetActiveScene().name == LevelManager.SceneNames.AA_MainMenu.ToString()) {
            this.transform.Find("GoBackToMenuButton").gameObject.SetActive(false); // Torna al menu principale
        }
        
        Utils.PlayEffectAudioSource(this.sfx, buttonSound);

        // Beta updates and privacy settings are shown only on Android or iOS, whether as the
        // running platform or the build target.
        this.showBetaUpdateField.SetActive(Utils.IsAndroidPlatformOrTarget() || Utils.IsIOSPlatformOrTarget());
        this.showPrivacySettingsButton.SetActive(Utils.IsAndroidPlatformOrTarget() || Utils.IsIOSPlatformOrTarget());
    }

    /// <summary>
    /// Raises the chosen volume by one step while its slider is below 1; for example 0.95 becomes
    /// 1.0, after which further presses do nothing. Music changes are also sent to the running
    /// music player.
    /// </summary>
    public void ButtonMore(string element) {
        if (element == FX_BUTTON && this.fxSlider.value < 1) {
            OptionsService.EffectsVolume = this.fxSlider.value + VOLUME_INCREMENT;
            this.fxSlider.value = OptionsService.EffectsVolume;
            Utils.PlayEffectAudioSource(this.sfx, ticSound);
        } else if (element == MUSIC_BUTTON && this.musicSlider.value < 1) {
            OptionsService.MusicVolume = this.musicSlider.value + VOLUME_INCREMENT;
            this.musicSlider.value = OptionsService.MusicVolume;
            MusicPlayer.Instance.UpdateMusicVolume();
            Utils.PlayEffectAudioSource(this.sfx, ticSound);
        }
    }

    /// <summary>
    /// Lowers the volume by one step. The effects check reads the slider, while the music check
    /// reads the stored volume.
    /// </summary>
    public void ButtonLess(string element) {
        if (element == FX_BUTTON && this.fxSlider.value > 0) {
            OptionsService.EffectsVolume = this.fxSlider.value - VOLUME_INCREMENT;
            this.fxSlider.value = OptionsService.EffectsVolume;
            Utils.PlayEffectAudioSource(this.sfx, ticSound);
        } else if (element == MUSIC_BUTTON && OptionsService.MusicVolume > 0) {
            OptionsService.MusicVolume = this.musicSlider.value - VOLUME_INCREMENT;
            this.musicSlider.value = OptionsService.MusicVolume;
            MusicPlayer.Instance.UpdateMusicVolume();
            Utils.PlayEffectAudioSource(this.sfx, ticSound);
        }
    }

    public void HideTutorialButton() {
        this.hideTutorialButton.color = selectedButtonColor;
        this.showTutorialButton.color = unselectedButtonColor;
        OptionsService.HideAllTutorialTips();
        Utils.PlayEffectAudioSource(this.sfx, ticSound);
    }

    public void ShowTutorialButton() {
        this.hideTutorialButton.color = unselectedButtonColor;
        this.showTutorialButton.color = selectedButtonColor;
        OptionsService.ShowAllTutorialTips();
        Utils.PlayEffectAudioSource(this.sfx, ticSound);
    }

    /// <summary>
    /// Stored as SkipQueue, which makes the customer queue start with up to four customers already
    /// placed.
    /// </summary>
    public void ChangeAnimationToggle() {
        OptionsService.SkipQueue = this.skipAnimationToggle.isOn;
        Utils.PlayEffectAudioSource(this.sfx, ticSound);
    }

    public void ChangeShowBetaUpdatesToggle() {
        OptionsService.ShowBetaUpdates = this.showBetaUpdatesToggle.isOn;
        Utils.PlayEffectAudioSource(this.sfx, ticSound);
    }

    public void PrivacySettingsButton() {
        GameObject.Instantiate(PrivacySettingsWindowCanvasPrefab);
    }

    /// <summary>
    /// Loads the main menu, then destroys this window.
    /// </summary>
    public void GoBackToMenuButton() {
        LevelManager.Instance.LoadMainMenu(true);
        Destroy(this.gameObject);
    }

    public void QuitGameButton() {
        GameObject.Instantiate(this.quitWindowCanvasPrefab);
    }
}
