/*
 * Window showing a dummy ad: Initialize reads the DummyAdAsset of the given object and fills the
 * title and description from its DummyAd through TextManager; CancelButton closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DummyAdWindowCanvas : MonoBehaviour {
	
	public void Initialize(GameObject dummyAdParam) {
		
		Text title = transform.Find("GenericWindow/Title").GetComponent<Text>();
		Text description = transform.Find("GenericWindow/Description").GetComponent<Text>();
		var dummyAdAsset = dummyAdParam.GetComponent<DummyAdAsset>();

		title.text = TextManager.DummyAdTitle(dummyAdAsset.DummyAd);
		description.text = TextManager.DummyAdDesc(dummyAdAsset.DummyAd);
	}
	
	public void CancelButton() {
		Destroy(gameObject);
	}
}
