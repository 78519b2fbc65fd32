/*
 * Window showing a DirectEvent: Initialize sets the title and description through TextManager,
 * passing null as the second description argument, and CancelButton closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventAdWindowCanvas : MonoBehaviour {

	public void Initialize(DirectEvent directEvent){
		
		Text title = transform.Find("GenericWindow/Title").GetComponent<Text>();
		Text description = transform.Find("GenericWindow/Description").GetComponent<Text>();
		
		title.text = TextManager.DirectEventTitle(directEvent);
		description.text = TextManager.GenerateEventAdDescription(directEvent, null);
	}
	
	public void CancelButton() {
		Destroy(gameObject);
	}
}
