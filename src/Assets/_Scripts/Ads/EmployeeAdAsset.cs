/*
 * Job ad entry for an employee: Initialize keeps the employee and titles the ad with a text
 * generated from it, Start caches the AdButton and XText children and hides the X text, and
 * AdButton plays the click sound and opens the hire window with this game object. Through that
 * object the window can reach the employee and both cached objects via the getters.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmployeeAdAsset : MonoBehaviour
{
    [SerializeField]
    private GameObject employeeHireWindowPrefab;

    private Employee employee;
    private GameObject adButtonObject, xText;
    private AudioSource sfx;

    private bool buttonPressed = false;

    private void Start()
    {
        sfx = GetComponent<AudioSource>();
        adButtonObject = transform.Find("AdButton").gameObject;
        xText = transform.Find("XText").gameObject;
        // The X text starts hidden; only the XText getter lets other code reach it.
        xText.SetActive(false);
    }

    public void Initialize(Employee employee)
    {
        this.employee = employee;
        transform.Find("Title").GetComponent<Text>().text = TextManager.GenerateNPCAdTitle(employee);
    }

    /// <summary>
    /// Pops up ad window
    /// </summary>
    public void AdButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;
            Utils.PlayEffectAudioSource(sfx);
            GameObject employeeHireWindow = Instantiate(employeeHireWindowPrefab);
            employeeHireWindow.GetComponent<EmployeeHireWindowCanvas>().Initialize(gameObject);
            buttonPressed = false;
        }
    }

    #region Getters
    public Employee Employee
    {
        get
        {
            return employee;
        }
    }

    public GameObject AdButtonObject
    {
        get
        {
            return adButtonObject;
        }
    }

    public GameObject XText
    {
        get
        {
            return xText;
        }
    }
    #endregion
}
