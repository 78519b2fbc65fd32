/*
 * AnimationDone sets the comeIn bool on this object's Animator back to false.
 */
using UnityEngine;

public class TableControls : MonoBehaviour {
	
    public TableControls() {
	}

	private void AnimationDone() {
        GetComponent<Animator>().SetBool("comeIn", false);
	}
}
