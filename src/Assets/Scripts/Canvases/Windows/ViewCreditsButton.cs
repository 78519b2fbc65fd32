/*
 * Button handler that asks LevelManager to load the game credits.
 */
using UnityEngine;

public class ViewCreditsButton : MonoBehaviour {

    public ViewCreditsButton() {
	}

    public void ViewCredits() {
        LevelManager.Instance.LoadGameCredits();
    }
}
