using UnityEngine;

/* for this script work,
* the popup animation need to be connected with the animation of all dialog box with balloon (e.g. Prendila, Finalmente, Che vuoi fare?)
*/

// manage the open of the shop after the Pc is in the shop
public class StartDayPopupIn : StateMachineBehaviour
{
	/// <summary>
	/// Each lookup needs the object in the scene. FindObjectOfType returns null when it is absent,
	/// and the call then throws.
	/// </summary>
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		FindObjectOfType<ShopAsset>().HideCartelloBackgroud();
		FindObjectOfType<StartDayCanvass>().WriteCartello();
		FindObjectOfType<GameInfo>().SetButtonsInteractable(true);
	}

	/// <summary>
	/// Buttons are interactable only while this popup state is active.
	/// </summary>
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		FindObjectOfType<GameInfo>().SetButtonsInteractable(false);
	}
}
