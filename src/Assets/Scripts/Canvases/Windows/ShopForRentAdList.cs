/*
 * On Start, rolls once per ad slot and places a shop ad prefab in the next ShopAdPosition child
 * for each roll at or under 0.20.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopForRentAdList : MonoBehaviour {

	private const float AD_PRESENCE_PROBABILITY = .20f;
	private const int TOTAL_POSITIONS = 2;

	[SerializeField]
	private GameObject ShopAdPrefab;

	private int currentPosition = 0;

	void Start () {
		PopulatePage();
	}

    private void PopulatePage() {
        for (int i = 1; i <= TOTAL_POSITIONS; i++) {
            if (Random.value <= AD_PRESENCE_PROBABILITY) {
                GameObject shopAd = Instantiate(ShopAdPrefab);
                shopAd.transform.SetParent(GetFirstFreePosition(), false);
            }
        }
    }

    private Transform GetFirstFreePosition() {
        // Slots fill in order. If only the second roll hits, its ad still goes to ShopAdPosition1.
        currentPosition++;
        return GetComponent<Transform>().Find("ShopAdPosition" + currentPosition);

    }
}
