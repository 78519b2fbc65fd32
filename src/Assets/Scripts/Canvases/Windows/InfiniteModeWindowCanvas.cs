/*
 * Backs the infinite-mode tutorial window. OK continues the game through whichever manager belongs
 * to the active scene: MainMenuManager in the main menu, EndGameLinks on the win screen, and
 * nothing in any other scene. The toggle stores whether this tutorial tip stays hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InfiniteModeWindowCanvas : MonoBehaviour
{
    private Toggle hideTutorialToggle;

    void Start()
    {
        hideTutorialToggle = transform.Find("GenericWindow/HideTutorialToggle").GetComponent<Toggle>();
        // The toggle starts off each time the window opens, so a stored hidden flag changes only
        // when the player flips it and HideTutorial runs.
        hideTutorialToggle.isOn = false;
    }

    public void OkButton()
    {
        if (SceneManager.GetActiveScene().name == LevelManager.SceneNames.AA_MainMenu.ToString())
        {
            MainMenuManager mainMenuManager = FindObjectOfType<MainMenuManager>();
            mainMenuManager.ContinueGame(true);
        }
        else if (SceneManager.GetActiveScene().name == LevelManager.SceneNames.DA_EndGameWin.ToString())
        {
            EndGameLinks endGameLinks = FindObjectOfType<EndGameLinks>();
            endGameLinks.ContinueGame(true);
        }
    }

    public void HideTutorial()
    {
        OptionsService.SetTutorialTipHidden(TutorialTip.INFINITE_MODE, hideTutorialToggle.isOn);
    }
}
