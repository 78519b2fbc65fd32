/*
 * Fills the shop description text once, on Start, from the current game's shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopWorldDetails : MonoBehaviour {


    void Start () {
		// Title
	    transform.Find("ShopDetailsDescription").GetComponent<Text>().text = TextManager.GenerateCurrentShopDescription(GameManager.Instance.Game.Shop);
    }
}
