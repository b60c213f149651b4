/*
 * Walks at a constant horizontal speed once first visible, keeping the vertical velocity from
 * physics and reversing whenever the wall detector reports solid. rb and active are protected so
 * that subclasses overriding FixedUpdate can use them.
 */
using UnityEngine;
using Assets.Scripts.Manager;

public class StepMover : MonoBehaviour
{
    [SerializeField]
    private EdgeDetector wallDetector;

    [SerializeField]
    private float horizontalSpeed;

    [SerializeField]
    private bool flipSprite;

    private float currentHorizontalSpeed;

    protected Rigidbody2D rb;

    private SpriteRenderer spriteRenderer;

    protected bool active;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        currentHorizontalSpeed = horizontalSpeed;
    }

    protected virtual void FixedUpdate()
    {
        if (active)
        {
            if (wallDetector.Solid())
            {
                TurnAround();
            }

            MaintainHorizontalSpeed();
        }
    }

    private void OnBecameVisible()
    {
        active = true;
    }

    private void TurnAround()
    {
        Vector3 localScale = transform.localScale;
        localScale.x *= -1;
        transform.localScale = localScale;
        // Direction follows the scale sign after the flip: scale x going from 1 to −1 gives
        // −horizontalSpeed.
        currentHorizontalSpeed = horizontalSpeed * Mathf.Sign(localScale.x);
        if (!flipSprite)
        {
            spriteRenderer.flipX = !spriteRenderer.flipX;
        }
    }

    private void MaintainHorizontalSpeed()
    {
        rb.velocity = new Vector2(currentHorizontalSpeed, rb.velocity.y);
    }
}
