/*
 * Switches an Animator between a remake controller and a classic controller when the mode changes.
 * Parameter values, the active state name and its normalized time are captured before the switch
 * and reapplied after it. The state name comes from AnimatorStateName behaviours writing
 * CurrentState.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatorSwap : AbstractSwap
{
    [SerializeField] private RuntimeAnimatorController remakeAnimatorController;
    [SerializeField] private RuntimeAnimatorController classicAnimatorController;

    private Animator animator;
    /// <summary>
    /// Normalized time of layer 0's current state, taken just before the swap.
    /// </summary>
    private float time;

    /// <summary>
    /// Set by AnimatorStateName on each state entry. It stays null until some state carrying that
    /// behaviour has been entered.
    /// </summary>
    public string CurrentState { get; set; }

    /// <summary>
    /// These dictionaries are keyed by parameter name. They act as scratch storage between
    /// CopyParameters and PasteParameters.
    /// </summary>
    private readonly Dictionary<string, int> intParameters = new Dictionary<string, int>();
    private readonly Dictionary<string, float> floatParameters = new Dictionary<string, float>();
    private readonly Dictionary<string, bool> boolParameters = new Dictionary<string, bool>();
    private readonly Dictionary<string, bool> triggerParameters = new Dictionary<string, bool>();

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();

        // When no remake controller is set in the inspector, the controller the Animator starts
        // with becomes the remake one.
        if (!remakeAnimatorController)
        {
            FindRemakeAnimator();
        }
    }

    /// <summary>
    /// Assigning runtimeAnimatorController rebinds the Animator. That is why each branch captures
    /// the values first and restores them afterwards.
    /// </summary>
    public override void Swap()
    {
        if (RetroMode)
        {
            CopyParameters(animator);
            animator.runtimeAnimatorController = classicAnimatorController;
            PasteParameters(animator);
        }
        else
        {
            CopyParameters(animator);
            animator.runtimeAnimatorController = remakeAnimatorController;
            PasteParameters(animator);
        }
    }

    private void CopyParameters(Animator originAnimator)
    {
        foreach (AnimatorControllerParameter parameter in originAnimator.parameters)
        {
            switch (parameter.type)
            {
                case AnimatorControllerParameterType.Bool:
                    boolParameters[parameter.name] = originAnimator.GetBool(parameter.name);
                    break;
                case AnimatorControllerParameterType.Trigger:
                    // Triggers are read with GetBool. The value is true while the trigger is set
                    // and not yet consumed.
                    triggerParameters[parameter.name] = originAnimator.GetBool(parameter.name);
                    break;
                case AnimatorControllerParameterType.Float:
                    floatParameters[parameter.name] = originAnimator.GetFloat(parameter.name);
                    break;
                case AnimatorControllerParameterType.Int:
                    intParameters[parameter.name] = originAnimator.GetInteger(parameter.name);
                    break;
            }
        }

        time = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    private void PasteParameters(Animator targetAnimator)
    {
        foreach (string key in boolParameters.Keys)
        {
            targetAnimator.SetBool(key, boolParameters[key]);
        }

        foreach (string key in intParameters.Keys)
        {
            targetAnimator.SetInteger(key, intParameters[key]);
        }

        foreach (string key in floatParameters.Keys)
        {
            targetAnimator.SetFloat(key, floatParameters[key]);
        }

        // A true value re-fires the trigger on the new controller. A false value clears it.
        foreach (string key in triggerParameters.Keys)
        {
            if (triggerParameters[key])
            {
                targetAnimator.SetTrigger(key);
            }
            else
            {
                targetAnimator.ResetTrigger(key);
            }
        }

        if (CurrentState != null)
        {
            // Plays the recorded state on layer 0 from the same point. Example: if time was 0.4,
            // the new controller's state of that name starts at 40% of its length. This needs a
            // state with that name in the new controller.
            animator.Play(CurrentState, 0, time);
        }
    }

    /// <summary>
    /// This method is public and also works before Awake. In that case the animator field is still
    /// null, so the Animator is fetched directly.
    /// </summary>
    public void FindRemakeAnimator()
    {
        if (animator)
        {
            remakeAnimatorController = animator.runtimeAnimatorController;
        }
        else
        {
            remakeAnimatorController = GetComponent<Animator>().runtimeAnimatorController;
        }
    }
}
