using UnityEngine;

public class EndGameLinks : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// SFX audio source.
    /// </summary>
    private AudioSource sfx;

    /// <summary>
    /// Infinite mode window prefab.
    /// </summary>
    [SerializeField]
    private GameObject infiniteModeWindowPrefab;
    #endregion

    #region Methods
    /// <summary>
    /// Using this for initialization.
    /// </summary>
    private void Start()
    {
        this.sfx = this.GetComponent<AudioSource>();
    }

    /// <summary>
    /// Method called when Go To Main Menu button is clicked.
    /// </summary>
    public void GoToMainMenu()
    {
        Utils.PlayEffectAudioSource(this.sfx);
        LevelManager.Instance.LoadMainMenu(optionsButton: true);
    }

    /// <summary>
    /// Method called when New Game is clicked.
    /// </summary>
    public void NewGame()
    {
        Utils.PlayEffectAudioSource(this.sfx);
        // The new game state is created before the game scene is started.
        GameManager.Instance.StartNewGame();
        LevelManager.Instance.StartGame();
    }

    /// <summary>
    /// Method called when Continue Game is clicked.
    /// </summary>
    public void ContinueGame(bool goAnyway = false)
    {
        // While the infinite mode tip is not hidden, the explanation window opens instead of
        // loading. goAnyway true skips it.
        if (!goAnyway && !OptionsService.IsTutorialTipHidden(TutorialTip.INFINITE_MODE))
        {
            var window = Instantiate(this.infiniteModeWindowPrefab);
            window.GetComponent<GenericWindow>().PrintOnWindow(TextManager.InfiniteModeTitle(), TextManager.InfiniteModeDescription(), false, false);
        }
        else
        {
            Utils.PlayEffectAudioSource(this.sfx);
            // Loads whatever SaveService returns as the saved game.
            LevelManager.Instance.LoadGame(SaveService.LoadGame());
        }
    }
    #endregion
}
