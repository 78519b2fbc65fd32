using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Employee stop task window canvas.
/// </summary>
public class EmployeeStopTaskWindowCanvas : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Employee task instance.
    /// </summary>
    private EmployeeTask task;

    /// <summary>
    /// The employee record.
    /// </summary>
    private GameObject employeeRecord;
    #endregion

    #region Methods
    /// <summary>
    /// Initialize the empty window.
    /// </summary>
    /// <param name="empTask">Employee task.</param>
    /// <param name="empRecord">Employee Record.</param>
    public void Initialize(EmployeeTask empTask, GameObject empRecord)
    {
        // The record is kept so its row can be switched to the idle state once the task is
        // removed.
        this.task = empTask;
        this.employeeRecord = empRecord;

        var employee = ShopManager.Instance.GetEmployee(this.task.EmployeeId);
        this.gameObject.GetComponent<GenericWindow>().PrintOnWindow(TextManager.Warning(), TextManager.USureStopTask(employee), true, false);
    }

    /// <summary>
    /// Method called when Ok button is clicked.
    /// </summary>
    public void OkButton()
    {
        // Destroy takes effect at the end of the frame, so the rest of this method still runs.
        Destroy(this.gameObject);
        TaccuinoWindowCanvas.Instance.PlayStopTaskSound();
        ShopManager.Instance.RemoveTask(this.task);
        // The record's task elements must be a child named TaskElements for this lookup to work.
        // The row then matches the idle layout EmployeeRecord builds.
        this.employeeRecord.transform.Find("TaskElements").gameObject.SetActive(false);
        var employeeButton = this.employeeRecord.transform.Find("EmployeeButton").gameObject;
        employeeButton.transform.GetComponentInChildren<Text>().text = TextManager.FireEmployee();
        // Same rule as EmployeeRecord: the fire button is enabled only while the StartDay flag is
        // set.
        if (!MainGameDirector.Instance.gameObject.GetComponent<Animator>().GetBool("StartDay"))
        {
            employeeButton.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Method called when Cancel button is clicked.
    /// </summary>
    public void CancelButton()
    {
        Destroy(this.gameObject);
    }
    #endregion
}
