/*
 * Drives one answer button's Animator. PopIn and PopOut fire a trigger and set the pop bool to
 * true, and Popped clears it. NPCBaloon's coroutines wait on that bool before treating the button
 * as settled and accepting presses.
 */
using UnityEngine;

public class NPCBaloonButton : MonoBehaviour
{
    private Animator baloonButtonAnimator;

    void Start()
    {
        baloonButtonAnimator = gameObject.GetComponent<Animator>();
    }

    public void PopIn()
    {
        baloonButtonAnimator.SetTrigger("popIn");
        baloonButtonAnimator.SetBool("pop", true);
    }

    public void PopOut()
    {
        baloonButtonAnimator.SetTrigger("popOut");
        baloonButtonAnimator.SetBool("pop", true);
    }

    public void Popped()
    {
        baloonButtonAnimator.SetBool("pop", false);
    }

    public bool IsIn()
    {
        return baloonButtonAnimator.GetBool("IsIn");
    }
}
