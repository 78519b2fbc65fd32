/*
 * On start, shows GameManager's end-game description in the Description text.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameLoseCanvas : MonoBehaviour {

	void Start () {
		transform.Find("Description").GetComponent<Text>().text = GameManager.Instance.EndGameDescription;
	}
}
