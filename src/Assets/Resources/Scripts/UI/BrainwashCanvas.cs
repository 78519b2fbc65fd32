/*
 * Plays its audio source on start; Autokill removes the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrainwashCanvas : MonoBehaviour {
		
	private void Start() {
		Utils.PlayEffectAudioSource(GetComponent<AudioSource>());
	}

	public void Autokill() {
		Destroy(gameObject);
	}
}
