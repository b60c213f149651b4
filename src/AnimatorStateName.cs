/*
 * Attached to animator states. On entering a state it records the configured name on the
 * AnimatorSwap beside the Animator, so a controller swap can resume that state.
 */
using UnityEngine;

public class AnimatorStateName : StateMachineBehaviour
{
    [SerializeField] private string stateName;

    private AnimatorSwap animatorSwap;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The lookup runs once per behaviour instance, and the result is cached. If no
        // AnimatorSwap is found, the call is repeated on the next state entry.
        if (!animatorSwap)
        {
            animatorSwap = animator.GetComponent<AnimatorSwap>();
        }

        if (animatorSwap != null)
        {
            animatorSwap.CurrentState = stateName;
        }
    }
}
