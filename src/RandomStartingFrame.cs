/*
 * Starts the animator's current state at a random normalized time in Awake, so copies of the same
 * animation are out of step. It randomizes again after each swap to remake mode.
 */
using UnityEngine;

public class RandomStartingFrame : AbstractSwap
{
    private Animator animator;
    private bool delayedRandomFrame;

    protected override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();
        RandomFrame();
    }

    private void LateUpdate()
    {
        if (delayedRandomFrame)
        {
            RandomFrame();
            delayedRandomFrame = false;
        }
    }

    /// <summary>
    /// The new random frame is applied in the next LateUpdate rather than during the swap itself.
    /// </summary>
    public override void Swap()
    {
        if (!RetroMode)
            delayedRandomFrame = true;
    }

    private void RandomFrame()
    {
        animator.Play(0, 0, Random.value);
    }
}
