using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game info floating window.
/// </summary>
public class GameInfo : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Taccuino window. (Can be employees, inventory or computer).
    /// </summary>
    [SerializeField]
    private GameObject taccuinoWindow;
    #endregion

    #region Methods
    /// <summary>
    /// Method called when script is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        // Ends any IEButton still waiting, so TaccuinoWindowCanvas.TaccuinoGo is not reached after
        // this object is gone.
        this.StopAllCoroutines();
    }

    /// <summary>
    /// Employee button.
    /// </summary>
    public void EmployeeButton()
    {
        this.StartCoroutine(this.IEButton(1));//passiamo 1 come parametro per dirgli che dobbiamo aprire taccuino con tabella employee
    }

    /// <summary>
    /// Inventory button.
    /// </summary>
    public void InventoryButton()
    {
        this.StartCoroutine(this.IEButton(2));
    }

    /// <summary>
    /// PC button.
    /// </summary>
    public void PCButton()
    {
        this.StartCoroutine(this.IEButton(3));
    }

    /// <summary>
    /// World button.
    /// </summary>
    public void WorldButton()
    {
        this.StartCoroutine(this.IEButton(4));
    }

    /// <summary>
    /// clicco bottone, rientra e poi esce la taccuino window.
    /// </summary>
    /// <returns>The button.</returns>
    /// <param name="mode">Mode. 1 - employees, 2 - inventory, 3 - webPc, 4 - world.</param>
    private IEnumerator IEButton(int mode)
    {
        // Every child button is disabled for the whole sequence. Nothing in this method enables
        // them again.
        this.SetButtonsInteractable(false);

        // A scene object named StartDayCanvass with an Animator must exist, or this throws before
        // the window opens.
        var startDayAnimator = GameObject.Find("StartDayCanvass").GetComponent<Animator>();
        startDayAnimator.SetTrigger("move");

        // The window is activated and initialized for the chosen mode. TaccuinoGo follows 0.6 s
        // later.
        this.taccuinoWindow.SetActive(true);
        this.taccuinoWindow.GetComponent<TaccuinoWindowCanvas>().Initialize(mode, playSound: true);
        yield return new WaitForSeconds(0.6f);
        this.taccuinoWindow.GetComponent<TaccuinoWindowCanvas>().TaccuinoGo();
    }

    /// <summary>
    /// Sets the buttons interactable.
    /// </summary>
    /// <param name="interactable">If set to <c>true</c> interactable.</param>
    public void SetButtonsInteractable(bool interactable)
    {
        foreach (var button in this.transform.GetComponentsInChildren<Button>())
        {
            button.interactable = interactable;
        }
    }
    #endregion
}
