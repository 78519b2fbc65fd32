using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu: new game and continue.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Window asking to override the saved game (GenericOkCancelWindowCanvas).
    /// </summary>
    [SerializeField]
    private GameObject overrideSaveWindowPrefab;

    /// <summary>
    /// Infinite mode window prefab.
    /// </summary>
    [SerializeField]
    private GameObject infiniteModeWindowPrefab;

    private void Start()
    {
        // Without a savegame there is nothing to load
        transform.Find("ContinueButton").GetComponent<Button>().interactable = SaveService.SavegameExists();
    }

    /// <summary>
    /// Method called when New Game is clicked (and by the override save window with forceNewGame).
    /// </summary>
    public void StartGame(bool forceNewGame)
    {
        if (SaveService.SavegameExists() && !forceNewGame)
        {
            Instantiate(this.overrideSaveWindowPrefab).GetComponent<GenericOkCancelWindowCanvas>().InitializeForMainMenuOverrideSave();
        }
        else
        {
            GameManager.Instance.StartNewGame();
            LevelManager.Instance.StartGame();
        }
    }

    /// <summary>
    /// Method called when Continue is clicked (and by the infinite mode window with goAnyway).
    /// </summary>
    public void ContinueGame(bool goAnyway)
    {
        if (!SaveService.SavegameExists())
        {
            return;
        }
        Game game = SaveService.LoadGame() ?? SaveService.CopyBackupAndLoadGame();
        if (game == null)
        {
            GameManager.PrintErrorWindow(TextManager.GetSavegameIssueDescription(), "ALERT_NO_LOAD");
        }
        else if (!goAnyway && game.InfiniteMode && !OptionsService.IsTutorialTipHidden(TutorialTip.INFINITE_MODE))
        {
            var window = Instantiate(this.infiniteModeWindowPrefab);
            window.GetComponent<GenericWindow>().PrintOnWindow(TextManager.InfiniteModeTitle(), TextManager.InfiniteModeDescription(), false, false);
        }
        else
        {
            LevelManager.Instance.LoadGame(game);
        }
    }
}
