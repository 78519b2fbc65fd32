using UnityEngine;

/// <summary>
/// End game menu.
/// </summary>
public class EndGameMenu : MonoBehaviour
{
    #region Methods
    /// <summary>
    /// Method called when MainManuButton is clicked.
    /// </summary>
    public void MainMenuButton()
    {
        // Returns the same way as the credits, with the optionsButton flag set.
        LevelManager.Instance.LoadMainMenu(optionsButton: true);
    }

    /// <summary>
    /// Method called when GameStatsButton is clicked.
    /// </summary>
    public void GameStatsButton()
    {
    }
    #endregion
}
