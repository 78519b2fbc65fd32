using UnityEngine;

/// <summary>
/// Options button.
/// </summary>
public class GameOptionsButton : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// The options window.
    /// </summary>
    [SerializeField]
    private GameObject optionsWindow;
    #endregion

    #region Methods
    /// <summary>
    /// Method called when Options is clicked.
    /// </summary>
    public void OpenOptionsWindow()
    {
        // Each click creates a new window instance. Nothing here checks whether one is already
        // open.
        Instantiate(this.optionsWindow);
    }
    #endregion
}
