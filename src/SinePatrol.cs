/*
 * Patrols at a constant horizontal velocity while FixedUpdate forces its height onto a sine wave
 * of its distance from the start point. Movement begins on first becoming visible, or on a later
 * re-enable. Touching Floor or Destroyable reverses the velocity and flips the sprite, and further
 * bounces are ignored for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Manager;

public class SinePatrol : MonoBehaviour
{
    [SerializeField]
    private float speed;

    [SerializeField]
    private float loopFrequency;

    [SerializeField]
    private float amplitude;

    // Can move again after hiting something
    private bool canBounce = true;

    private Rigidbody2D rb;

    private SpriteRenderer spriteRenderer;

    private Vector2 startPosition;

    private float currentSpeed;

    private bool visible;

    private void Awake()
    {
        currentSpeed = speed;
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        startPosition = rb.position;
    }

    void OnEnable()
    {
        if (visible)
        {
            // currentSpeed holds the latest direction, so re-enabling resumes the way it was
            // heading.
            rb.velocity = new Vector2(currentSpeed, 0);
        }
    }

    private void OnBecameVisible()
    {
        visible = true;
        if (enabled)
        {
            // Horizontal movement
            rb.velocity = new Vector2(currentSpeed, 0);
        }
    }

    private void FixedUpdate()
    {
        if (visible)
        {
            SineMovement();
        }
    }

    // When hits a floor flips and changes direction
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Floor") || collision.CompareTag("Destroyable"))
        {
            if (canBounce)
            {
                ChangeDirection();
            }
        }
    }

    private void ChangeDirection()
    {
        // Only the horizontal velocity is set here; the vertical position comes from SineMovement.
        currentSpeed *= -1;
        rb.velocity = new Vector2(currentSpeed, 0);
        spriteRenderer.flipX = !spriteRenderer.flipX;
        StartCoroutine(RecoverFromBounceCoroutine());
    }

    // generates the wave by a sin function
    private void SineMovement()
    {
        // Height is start y plus sin((x − start x) × loopFrequency) × amplitude / 2, so amplitude
        // is the peak-to-peak height; with amplitude 2 at phase π/2 it sits at start y + 1.
        rb.position = new Vector2(
            rb.position.x,
            (startPosition.y + (Mathf.Sin((rb.position.x - startPosition.x) * loopFrequency)) * amplitude / 2));
    }

    // Prevents error by making an instant second bounce
    private IEnumerator RecoverFromBounceCoroutine()
    {
        canBounce = false;
        yield return new WaitForSeconds(0.5f);
        canBounce = true;
    }
}
