using UnityEngine;

/// <summary>
/// Menu buttons.
/// </summary>
public class CreditsCanvas : MonoBehaviour
{
    #region Methods
    /// <summary>
    /// Method called when Go To Menu button is clicked.
    /// </summary>
    public void GoToMenuButton()
    {
        // Uses the same optionsButton: true flag that the scrolling credits pass when they finish.
        LevelManager.Instance.LoadMainMenu(optionsButton: true);
    }
    #endregion
}
