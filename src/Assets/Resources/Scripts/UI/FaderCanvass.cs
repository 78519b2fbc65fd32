/*
 * Fader that survives scene loads. It waits until the Animator's fadeOut flag is false, which
 * FadeDone sets, then asks LevelManager to load while fading. After the new level loads it sets
 * fadeIn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FaderCanvass : MonoBehaviour {
	
	private void Start() {
		DontDestroyOnLoad(gameObject);
		StartCoroutine(LoadLevel());
	}
	
	private void OnDestroy() {
		StopCoroutine(LoadLevel());
	}
	
	private IEnumerator LoadLevel() {
		yield return new WaitUntil(() => !GetComponent<Animator>().GetBool("fadeOut"));
		
		LevelManager.Instance.LoadWhileFading();
	}

	private void OnLevelWasLoaded() {
		GetComponent<Animator>().SetBool("fadeIn", true);
	}
	
	public void FadeDone() {
		GetComponent<Animator>().SetBool("fadeOut", false);
	}
	
	public void ExecuteDestroy() {
		Destroy(gameObject);
	}
}
