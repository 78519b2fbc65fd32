/*
 * Turns holding a UI element into a held flag on a CounterOfferDisplay. Pointer down sets
 * IncrementOfferButton or DecrementOfferButton, chosen by increment, and pointer up clears that
 * same flag, so the flag is true only while the pointer is held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerListenerInc : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	[SerializeField]
	private GameObject counterOfferDisplay;

	public bool increment;

	public PointerListenerInc() {
	}
	
	public void OnPointerDown(PointerEventData eventData) {
		if (increment) {
			counterOfferDisplay.GetComponent<CounterOfferDisplay>().IncrementOfferButton = true;
		} else {
			counterOfferDisplay.GetComponent<CounterOfferDisplay>().DecrementOfferButton = true;
		}
    }
	
    public void OnPointerUp(PointerEventData eventData) {
		if (increment) {
			counterOfferDisplay.GetComponent<CounterOfferDisplay>().IncrementOfferButton = false;
		} else {
			counterOfferDisplay.GetComponent<CounterOfferDisplay>().DecrementOfferButton = false;
		}
	}
}
