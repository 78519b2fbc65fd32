using UnityEngine;

/// <summary>
/// End trade window.
/// </summary>
public class EndTradeWindow : MonoBehaviour
{
    /// <summary>
    /// Indicates if the button is pressed.
    /// </summary>
    private bool buttonPressed;

    #region Methods
    /// <summary>
    /// Method called when Ok button is clicked.
    /// </summary>
    public void OkButton()
    {
        // The flag blocks a second click before the deferred Destroy happens, so the next customer
        // is called at most once.
        if (!this.buttonPressed)
        {
            this.buttonPressed = true;
            Destroy(this.gameObject);

            if (NPCQueue.Instance.DoNextPlease)
            {
                NPCQueue.Instance.ExecuteNextPlease();
            }
        }
    } 
    #endregion
}
