/*
 * On start, shows the end-game description and keeps GetPaidVersionButton only when GameManager's
 * VictoryType is WinCondition.LEVEL; any other outcome hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameWinCanvas : MonoBehaviour {
	void Start () {
		transform.Find("Description").GetComponent<Text>().text = GameManager.Instance.EndGameDescription;
        var condition = GameManager.Instance.VictoryType;
        if (condition != null && condition == WinCondition.LEVEL) {
            // do nothing
        }
        else {
            transform.Find("GetPaidVersionButton").gameObject.SetActive(false);
        }
    }
}
