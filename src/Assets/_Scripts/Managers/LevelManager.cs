using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes: every load starts a fade (FaderCanvass), the scene is loaded once the screen is dark.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public enum SceneNames
    {
        AA_MainMenu,
        AB_Credits,
        BA_Game,
        DA_EndGameWin,
        DB_EndGameLose
    }

    private static LevelManager instance;

    /// <summary>
    /// The fader prefab (FaderCanvass).
    /// </summary>
    [SerializeField]
    private GameObject faderCanvass;

    private SceneNames sceneToLoad;

    /// <summary>
    /// The main menu opens its options window once loaded (coming back from the options, credits and end game buttons).
    /// </summary>
    private bool openOptionsWindow;

    public static LevelManager Instance { get { return instance; } }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;

        // The language chosen in the menu (LocalizationCanvas)
        if (OptionsService.LocalizationId != string.Empty)
        {
            LocalizationService.Instance.Localization = OptionsService.LocalizationId;
        }
    }

    public void LoadMainMenu(bool optionsButton)
    {
        this.openOptionsWindow = optionsButton;
        this.FadeAndLoad(SceneNames.AA_MainMenu);
    }

    /// <summary>
    /// Starts the game scene with the new game that GameManager has just created.
    /// </summary>
    public void StartGame()
    {
        this.FadeAndLoad(SceneNames.BA_Game);
    }

    /// <summary>
    /// Starts the game scene with a saved game.
    /// </summary>
    public void LoadGame(Game game)
    {
        GameManager.Instance.Game = game;
        this.FadeAndLoad(SceneNames.BA_Game);
    }

    public void LoadGameCredits()
    {
        this.FadeAndLoad(SceneNames.AB_Credits);
    }

    public void LoadEndGameWin()
    {
        this.FadeAndLoad(SceneNames.DA_EndGameWin);
    }

    public void LoadEndGameLose()
    {
        this.FadeAndLoad(SceneNames.DB_EndGameLose);
    }

    public void QuitRequest()
    {
        Application.Quit();
    }

    /// <summary>
    /// Called by FaderCanvass when the fade out is done.
    /// </summary>
    public void LoadWhileFading()
    {
        SceneManager.LoadScene(this.sceneToLoad.ToString());
    }

    private void OnLevelWasLoaded()
    {
        if (SceneManager.GetActiveScene().name == SceneNames.AA_MainMenu.ToString() && this.openOptionsWindow)
        {
            FindObjectOfType<GameOptionsButton>().OpenOptionsWindow();
        }
    }

    private void FadeAndLoad(SceneNames scene)
    {
        this.sceneToLoad = scene;
        Instantiate(this.faderCanvass);
    }
}
