using UnityEngine;

// script who will switch the in-bool of the animator to put the balloons in 
public class BaloonInBehaviour : StateMachineBehaviour
{
    /// <summary>
    /// On entering this state, IsIn is set so the animator can move the balloons in.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsIn", true);
    }
}

// script who will switch the in-bool of the animator to put the balloons out 
public class BaloonOutBehaviour : StateMachineBehaviour
{
    /// <summary>
    /// On entering this state, IsIn is cleared so the balloons can move out.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsIn", false);
    }
}
