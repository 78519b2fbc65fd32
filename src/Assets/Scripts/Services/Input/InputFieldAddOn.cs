/*
 * When the field is selected, passes its number to the parent CounterOfferDisplay, with empty text
 * counting as 0, and clears it; non-numeric text makes int.Parse throw.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFieldAddOn : MonoBehaviour, ISelectHandler
{
    private InputField inputField;

    private void Start()
    {
        inputField = GetComponent<InputField>();
    }

    public void OnSelect(BaseEventData eventData)
    {
        GetComponentInParent<CounterOfferDisplay>().StartingDisplayedNumber = int.Parse(string.IsNullOrEmpty(inputField.text) ? "0" : inputField.text);
        inputField.text = string.Empty;
    }

}
