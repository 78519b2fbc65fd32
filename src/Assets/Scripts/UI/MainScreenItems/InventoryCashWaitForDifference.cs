/*
 * Clears InventoryCash.ShowingDifference on entering this state, so cash updates resume.
 */
using UnityEngine;

public class InventoryCashWaitForDifference : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        FindObjectOfType<InventoryCash>().ShowingDifference = false;
    }
}
