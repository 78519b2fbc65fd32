/*
 * Configures a warning window about hiring another employee of a type. It picks the message
 * variant from whether that type is already active and adjusts the buttons to match: it hides the
 * go-premium button, or it moves the close button aside.
 */
using UnityEngine;

public class MultipleEmployeeNotAllowedWindowCanvas : MonoBehaviour
{
    [SerializeField] private GameObject goPremiumButton;
    [SerializeField] private GameObject closeButton;

    public void Initialize(EmployeeType empType)
    {
        bool alreadyHired = EmployeeTypeMethods.IsEmployeeActive(empType);
        if (!alreadyHired)
        {
            GetComponent<GenericWindow>().PrintOnWindow(TextManager.Warning(), TextManager.AlreadyHaveEmployee(false), false, false);
            SetButtons(true);
            return;
        }
        
        GetComponent<GenericWindow>().PrintOnWindow(TextManager.Warning(), TextManager.AlreadyHaveEmployee(true), false, false);
        SetButtons(false);
    }

    /// <summary>
    /// With true, only the premium button is hidden. With false, both stay visible and the close
    /// button moves to a fixed local offset.
    /// </summary>
    private void SetButtons(bool centralCloseButton)
    {
        if (centralCloseButton)
        {
            goPremiumButton.SetActive(false);
            return;
        }
        closeButton.transform.localPosition = new Vector3(388, -140, 0);
    }
}
