/*
 * Sets InventoryCash.ShowingDifference on entering this state, which pauses cash updates.
 */
using UnityEngine;

public class InventoryCashShowDifference : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        FindObjectOfType<InventoryCash>().ShowingDifference = true;
    }
}
