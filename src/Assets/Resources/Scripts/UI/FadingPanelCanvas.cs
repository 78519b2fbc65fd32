/*
 * Activate plays the fade by firing the Animator's Play trigger.
 */
using UnityEngine;

public class FadingPanelCanvas : MonoBehaviour {
	
	public void Activate() {
		gameObject.GetComponent<Animator>().SetTrigger("Play");
	}
}
