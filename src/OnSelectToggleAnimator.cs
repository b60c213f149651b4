/*
 * Runs this object's Animator only while the element is selected and stops it on deselect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnSelectToggleAnimator : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void OnSelect(BaseEventData eventData)
    {
        // Looked up again here when the Awake lookup left it null.
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }

        animator.enabled = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }

        animator.enabled = false;
    }
}
