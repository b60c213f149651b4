/*
 * Once first visible, patrols along one axis at a fixed speed, reversing when its trigger touches
 * a "Floor", "Destroyable" or "Red Bubble" object. The sprite flip comes from comparing the sign
 * of the horizontal velocity with the configured speed, relative to the sprite's starting flip. A
 * cooldown lasting until the end of the frame lets several overlapping triggers in one frame cause
 * only one reversal.
 */
using System.Collections;
using UnityEngine;

public class LinearPatrol : MonoBehaviour
{
    public enum Direction { Horizontal, Vertical };

    [SerializeField] Direction direction;
    [SerializeField] private float speed;

    private Rigidbody2D rb;
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Scene-set flip, treated as the look for moving in the direction of speed's sign.
    /// </summary>
    private bool defaultFlip;
    private bool canChangeDirection = true;
    private bool moving;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        defaultFlip = spriteRenderer.flipX;
    }

    private void OnBecameVisible()
    {
        // The moving flag keeps later visibility events from resetting the velocity after a
        // reversal.
        if (!moving)
        {
            StartMoving();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Floor") || collision.CompareTag("Destroyable")|| collision.CompareTag("Red Bubble"))
        {
            if (canChangeDirection)
            {
                ChangeDirection();
            }
        }
    }

    private void StartMoving()
    {
        moving = true;
        if (Direction.Horizontal.Equals(direction))
        {
            rb.velocity = new Vector2(speed, 0);
        }
        else
        {
            rb.velocity = new Vector2(0, speed);
        }
    }

    private void ChangeDirection()
    {
        // Only the component along the patrol's direction is negated.
        if (Direction.Horizontal.Equals(direction))
        {
            rb.velocity = new Vector2(-rb.velocity.x, rb.velocity.y);
        }
        else
        {
            rb.velocity = new Vector2(rb.velocity.x, -rb.velocity.y);
        }
        // The flip is the inverse of defaultFlip when the horizontal sign differs from speed's;
        // e.g. defaultFlip false, speed 2, velocity -2 gives true. Mathf.Sign returns 1 for zero,
        // so a vertical patrol keeps defaultFlip when speed is positive and inverts it when speed
        // is negative.
        if((defaultFlip && Mathf.Sign(rb.velocity.x) == Mathf.Sign(speed)) || 
            (!defaultFlip && Mathf.Sign(rb.velocity.x) != Mathf.Sign(speed)))
        {
            spriteRenderer.flipX = true;
        }
        else
        {
            spriteRenderer.flipX = false;
        }
        StartCoroutine(DirectionChangeCooldwonCoroutine());
    }

    private IEnumerator DirectionChangeCooldwonCoroutine()
    {
        canChangeDirection = false;
        // Reversal stays blocked until this frame has finished rendering.
        yield return new WaitForEndOfFrame();
        canChangeDirection = true;
    }
}
