using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Connection window close button script.
/// </summary>
public class ConnectionWindowCloseButton : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Indicates if the button is active.
    /// </summary>
    private bool isActive;

    /// <summary>
    /// Seconds to wait.
    /// </summary>
    private int secondsToWait;

    /// <summary>
    /// Button text UI component.
    /// </summary>
    private Text buttonText;
    #endregion

    #region Methods
    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionWindowCloseButton"/> class.
    /// </summary>
    private void Awake()
    {
        // Fetched in Awake so the text is ready if Initialize is called right after instantiation,
        // before Start runs.
        this.buttonText = this.transform.GetComponentInChildren<Text>();
    }

    /// <summary>
    /// Initializes the close button.
    /// </summary>
    /// <param name="secondsToWait">Seconds to wait.</param>
    public void Initialize(int secondsToWait)
    {
        // A value of zero or less enables the button on the first pass.
        this.secondsToWait = secondsToWait;
        this.StartCoroutine(this.DecreaseSecondsToWait());
    }

    /// <summary>
    /// Method called when script is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        this.StopCoroutine(this.DecreaseSecondsToWait());
    }

    /// <summary>
    /// Decreases seconds to wait.
    /// </summary>
    /// <returns>The decreasing.</returns>
    private IEnumerator DecreaseSecondsToWait()
    {
        // Each pass shows the count, waits one real-time second unaffected by timeScale, then
        // starts a new pass with one less. Starting at 3 shows 3s, 2s, 1s, then Close. At the end
        // a ConnectionProblemWindowCanvas must exist in the scene.
        if (this.secondsToWait > 0)
        {
            this.isActive = false;
            this.GetComponent<Button>().interactable = false;
            this.buttonText.text = "Wait " + this.secondsToWait + "s...";
            yield return new WaitForSecondsRealtime(1f);
            --this.secondsToWait;
            this.StartCoroutine(this.DecreaseSecondsToWait());
        }
        else
        {
            // il bottone è interagibile solo se non sono in retry
            this.GetComponent<Button>().interactable = !FindObjectOfType<ConnectionProblemWindowCanvas>().InRetry;
            this.buttonText.text = "Close";
            // IsActive turns true only here, after the countdown ends.
            this.isActive = true;
        }
    }
    #endregion

    #region Getter & Setter
    /// <summary>
    /// Gets a value indicating whether this <see cref="ConnectionWindowCloseButton"/> is active.
    /// </summary>
    /// <value><c>true</c> if is active; otherwise, <c>false</c>.</value>
    public bool IsActive
    {
        get { return this.isActive; }
        set { this.isActive = value; }
    }
    #endregion
}
