/*
 * Checks the animator every frame and destroys the object once the current state is named
 * "Destroy".
 */
using UnityEngine;

public class EndAnimationDestroyer : MonoBehaviour
{
    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Only layer 0 is checked; a "Destroy" state on another layer is not seen.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Destroy"))
        {
            Destroy(gameObject);
        }
    }
}
