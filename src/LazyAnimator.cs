using UnityEngine;

public class LazyAnimator : MonoBehaviour
{
    // Enables the animator only when is inside the camera view. Improves performance.

    [SerializeField]
    private bool destroyOnBecameInvisible;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        // Starts disabled until the renderer is first seen.
        animator.enabled = false;
    }

    private void OnBecameVisible()
    {
        animator.enabled = true;
    }

    private void OnBecameInvisible()
    {
        // With destroyOnBecameInvisible, the object is removed the first time it leaves view and
        // never comes back.
        if (destroyOnBecameInvisible)
            Destroy(this.gameObject);
        else
            animator.enabled = false;
    }
}
