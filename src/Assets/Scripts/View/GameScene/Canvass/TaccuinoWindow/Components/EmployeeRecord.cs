/*
 * Fills one employee row and handles its button. Initialize copies the name, profession, effect,
 * cost, portrait and level stars into child UI elements. It then asks ShopManager whether the
 * employee has a running task, which decides between a stop-task label with a progress slider and
 * a fire label with the task elements hidden. EmployeeButton checks the task again at click time
 * and opens either the fire window or the stop-task window, passing this row so that the window
 * can update it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmployeeRecord : MonoBehaviour
{
    /// <summary>
    /// Set by Initialize and read by the button handlers, so they act on the employee this row
    /// shows.
    /// </summary>
    private Employee employee;

    [SerializeField]
    private GameObject EmployeeFireWindowPrefab;

    [SerializeField]
    private GameObject EmployeeStopTaskWindowPrefab;

    [SerializeField]
    private GameObject underTaskElements;

    [SerializeField]
    private Sprite expStarSprite;

    [SerializeField]
    private Sprite estimateIcon;

    [SerializeField]
    private Sprite repairIcon;

    [SerializeField]
    private Sprite forgeIcon;

    /// <summary>
    /// Evita che il bottone venga premuto due volte.
    /// </summary>
    private bool buttonPressed;


    /// <summary>
    /// Initializes the record.
    /// </summary>
    /// <param name="employee">Employee.</param>
    public void Initialize(Employee employee)
    {
        this.employee = employee;

        this.transform.Find("Details/NameValue").GetComponent<Text>().text = employee.Generality.getFullName();
        this.transform.Find("Details/ProfessionValue").GetComponent<Text>().text = TextManager.ToUpperCaseFirstLetter(employee.EmployeeType.getDescription());
        // Active employee types get the active effect description; every other type gets the
        // passive one.
        this.transform.Find("Details/EffectValue").GetComponent<Text>().text = employee.EmployeeType.IsEmployeeActive() ? TextManager.GenerateActiveNPCEffectDescription(employee) : TextManager.GeneratePassiveNPCEffectDescription(employee);
        this.transform.Find("Details/CostValue").GetComponent<Text>().text = Utils.GetLocalizedStringForMoney(employee.Cost);

        var sprite = employee.EmployeeType.GetEmployeePortrait(employee.Level, true);
        // When no portrait is returned, the prefab's image stays as it is.
        if (sprite != null)
        {
            this.transform.Find("Image").GetComponent<Image>().sprite = sprite;
        }

        var expBar = this.transform.Find("Details/ExperienceValue").gameObject;
        // Replaces the star sprite for levels 1 through Level, so Level 3 fills Liv1 to Liv3.
        // Stars above the level keep their prefab sprite, and Level 0 changes none.
        for (int i = 1; i <= employee.Level; i++)
        {
            expBar.transform.Find("Liv" + i).GetComponent<Image>().sprite = this.expStarSprite;
        }

        var activeTask = ShopManager.Instance.GetTaskByEmployee(employee);
        var employeeButton = this.transform.Find("EmployeeButton").gameObject;
        if (activeTask != null)
        {
            employeeButton.transform.GetComponentInChildren<Text>().text = TextManager.StopTask();

            this.underTaskElements.transform.Find("CurrentTaskIcon").GetComponent<Image>().sprite = this.GetTaskIcon(employee.EmployeeType);

            var slider = this.underTaskElements.transform.Find("CurrentTaskSlider").GetComponent<Slider>();
            var totalLife = employee.GetTaskLife(ShopManager.Instance.GetInventoryItem(activeTask.InventoryItemId).Item);
            slider.maxValue = totalLife;
            // The slider shows work done rather than work left: with a total life of 10 and 4
            // remaining, it sits at 6 of 10.
            slider.value = totalLife - activeTask.Life;
            slider.transform.Find("FillMask/FillArea/Text").GetComponent<Text>().text = TextManager.ItemUnderTask(activeTask);
        }
        else
        {
            employeeButton.transform.GetComponentInChildren<Text>().text = TextManager.FireEmployee();
            this.underTaskElements.SetActive(false);
        }

        // While the animator's StartDay flag is false, the fire button is disabled. A button that
        // stops a running task stays usable.
        if (!MainGameDirector.Instance.gameObject.GetComponent<Animator>().GetBool("StartDay") && activeTask == null)
        {
            employeeButton.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Gets the task icon.
    /// </summary>
    /// <returns>The task icon.</returns>
    /// <param name="empType">Emp type.</param>
    private Sprite GetTaskIcon(EmployeeType empType)
    {
        // Only these three types have a task icon. Any other type logs an error and returns null,
        // which leaves the Image without a sprite.
        switch (empType)
        {
            case EmployeeType.EXPERT:
                return this.estimateIcon;
            case EmployeeType.RESTORER:
                return this.repairIcon;
            case EmployeeType.FORGER:
                return this.forgeIcon;
            default:
                Debug.LogError("Icona task non assegnata per il tipo emp: " + empType);
                return null;
        }
    }

    /// <summary>
    /// Method called when button of record is pressed.
    /// </summary>
    public void EmployeeButton()
    {
        if (!this.buttonPressed)
        {
            this.buttonPressed = true;
            // Reads the task at click time, so the window chosen reflects the current state rather
            // than the one seen by Initialize.
            EmployeeTask activeTask = ShopManager.Instance.GetTaskByEmployee(this.employee);

            if (activeTask == null)
            {
                var empFireWindow = Instantiate(this.EmployeeFireWindowPrefab);
                empFireWindow.GetComponent<EmployeeFireWindowCanvas>().Initialize(this.employee);
                this.buttonPressed = false;
            }
            else
            {
                var empStopTaskWindow = Instantiate(this.EmployeeStopTaskWindowPrefab);
                // Passes this row's GameObject so that the stop window can hide its task elements
                // and relabel its button after removing the task.
                empStopTaskWindow.GetComponent<EmployeeStopTaskWindowCanvas>().Initialize(activeTask, this.gameObject);
                this.buttonPressed = false;
            }
        }
    }

    /// <summary>
    /// Method called when button of record is pressed.
    /// </summary>
    public void HelpButton()
    {
        // Uses the first HelpButton found on this row or its children and passes it the employee
        // type.
        this.GetComponentInChildren<HelpButton>().EmployeeRecordHelpButton(this.employee.EmployeeType);
    }

    /// <summary>
    /// Gets or sets the employee.
    /// </summary>
    /// <value>The employee.</value>
    public Employee Employee
    {
        // Exposes the field that Initialize sets. Setting it changes only the stored employee, not
        // the texts already shown.
        get
        {
            return this.employee;
        }

        set
        {
            this.employee = value;
        }
    }
}
