using UnityEngine;

// script who will switch the in-bool of the animator to pop the button in
public class ButtonPopInBehaviour : StateMachineBehaviour
{
    /// <summary>
    /// On entering this state, IsIn is set so the button can pop in.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("IsIn", true);
    }
}

// script who will switch the in-bool of the animator to pop the button out
public class ButtonPopOutBehaviour : StateMachineBehaviour
{
	/// <summary>
	/// On entering this state, IsIn is cleared so the button can pop out.
	/// </summary>
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("IsIn", false);
	}
}

// script who will switch the out-bool of the animator to play the pop inactive state
public class ButtonPoppedBehaviour : StateMachineBehaviour
{
	/// <summary>
	/// Clears pop on entry so the button can stay in its inactive popped state.
	/// </summary>
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("pop", false);
	}
}
