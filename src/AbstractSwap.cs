/*
 * Keeps a component in step with ModeSwapManager's retro flag. Subclasses implement Swap, and it
 * only runs when the global flag differs from the local copy.
 */
using Assets.Scripts.Manager;
using UnityEngine;
public abstract class AbstractSwap : MonoBehaviour
{
    /// <summary>
    /// Starts false, so a component created while the game is in remake mode never swaps on enable.
    /// </summary>
    protected bool RetroMode { get; private set; }

    protected virtual void Awake()
    {
        if (Singleton<ModeSwapManager>.Instance)
        {
            // The subscription made here is removed in OnDestroy. If no manager exists at Awake,
            // only OnEnable syncs the component.
            Singleton<ModeSwapManager>.Instance.modeSwapDelegate += ParentSwap;
        }
    }

    protected virtual void OnEnable()
    {
        // Catches up with any mode change made before the subscription existed.
        ParentSwap();
    }

    protected virtual void OnDestroy()
    {
        if (Singleton<ModeSwapManager>.Instance)
        {
            Singleton<ModeSwapManager>.Instance.modeSwapDelegate -= ParentSwap;
        }
    }

    private void ParentSwap()
    {
        if (ModeSwapManager.RetroMode != RetroMode)
        {
            // Flipped before Swap so that subclasses read the new mode inside Swap.
            RetroMode = !RetroMode;
            Swap();
        }
    }

    public abstract void Swap();
}
