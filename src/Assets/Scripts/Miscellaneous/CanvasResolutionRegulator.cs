/*
 * Sets the CanvasScaler to match height on screens wider than 16:9 and width otherwise; for
 * example, 2340x1080 (about 2.17) gives 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasResolutionRegulator : MonoBehaviour {

	public CanvasResolutionRegulator() { 
	}

	void Awake() {
		float aspectRatio = (float) Screen.width / (float) Screen.height;
		GetComponent<CanvasScaler>().matchWidthOrHeight = aspectRatio > (16f/9f) ? 1f : 0f;
	}
}
