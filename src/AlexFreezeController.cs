/*
 * Freezes the character in place for a set time. Start caches the sibling controllers, remembers
 * the body's gravity scale and then disables this component, so nothing happens until another
 * script enables it and sets Duration. Once enabled, Update keeps the animator's "onFreeze" flag
 * on. The first time the character is grounded, or at once when a swim controller is present, it
 * turns off the movement, swim and punch controllers and starts a timer. When the timer ends,
 * control and gravity come back and the component disables itself again, so each enable gives one
 * freeze.
 */
using UnityEngine;
using System.Collections;

public class AlexFreezeController : MonoBehaviour
{
    private AlexMovementController movementController;
    private AlexSwimController swimController;
    private AlexPunchController punchController;
    private Rigidbody2D rb;
    private Animator animator;

    public float Duration { get ; set ; }
    /// <summary>
    /// Set on every enable and cleared by the first Freeze, so Update starts only one unfreeze
    /// coroutine per enable.
    /// </summary>
    private bool canFreeze;

    /// <summary>
    /// Read before Start zeroes anything, so ActivateControl can put back the inspector gravity
    /// after a swim freeze.
    /// </summary>
    private float originalGravityScale;

    private void Start()
    {
        movementController = GetComponent<AlexMovementController>();
        swimController = GetComponent<AlexSwimController>();
        punchController = GetComponent<AlexPunchController>();
        rb = GetComponent<Rigidbody2D>();
        originalGravityScale = rb.gravityScale;
        animator = GetComponentInChildren<Animator>();

        this.enabled = false;
    }

    private void OnEnable()
    {
        canFreeze = true;
    }

    void Update()
    {
        animator.SetBool("onFreeze", true);
        if (canFreeze && ((movementController && movementController.OnGround) || swimController ))
        {
            Freeze();
        }
    }

    void Freeze()
    {
        DeactivateControl();

        StartCoroutine(UnfreezeCoroutine());

        canFreeze = false;
    }

    IEnumerator UnfreezeCoroutine()
    {
        yield return new WaitForSeconds(Duration);

        animator.SetBool("onFreeze", false);
        ActivateControl();
        this.enabled = false;
    }

    private void ActivateControl()
    {
        SetEnabled(movementController, true);
        SetEnabled(swimController, true);
        SetEnabled(punchController, true);
        if (swimController)
        {
            rb.gravityScale = originalGravityScale;
        }
    }

    private void DeactivateControl()
    {
        SetEnabled(movementController, false);
        SetEnabled(swimController, false);
        SetEnabled(punchController, false);
        // Gravity and velocity are zeroed only with a swim controller, so a swimming character
        // stops drifting while frozen.
        if (swimController)
        {
            rb.gravityScale = 0;
            rb.velocity = Vector3.zero;
        }
    }

    private void SetEnabled(MonoBehaviour behaviour, bool enabled)
    {
        if (behaviour)
        {
            behaviour.enabled = enabled;
        }
    }
}
