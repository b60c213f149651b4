/*
 * Starts walking once first visible, heading right or left as direction says, and then keeps its
 * horizontal speed each physics step while physics handles the vertical. While on solid floor it
 * turns back at a ledge or wall by flipping its scale and speed. A short cooldown stops a turn
 * from being undone at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Manager;

public class WalkerEnemy : MonoBehaviour
{
    [SerializeField]
    private HorizontalDirection direction;

    [SerializeField]
    private float speed;

    [SerializeField]
    private bool flipSprite;

    [SerializeField]
    private EdgeDetector edgeDetector;

    [SerializeField]
    private EdgeDetector floorDetector;

    [SerializeField]
    private EdgeDetector wallDetector;

    [SerializeField]
    private AbstractSoundSwap walkSound;

    private Rigidbody2D rb;

    private SpriteRenderer spriteRenderer;

    private AudioSource audioSource;

    private float currentSpeed;

    private bool canTurnAround = true;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnBecameVisible()
    {
        StartMoving();
    }

    void FixedUpdate()
    {
        if (currentSpeed != 0)
        {
            rb.velocity = new Vector2(currentSpeed, rb.velocity.y);
            // Turning happens only with floor underneath, so an enemy in the air keeps its heading
            // until it lands.
            if (floorDetector.Solid())
            {
                if (edgeDetector.Edge() || wallDetector.Solid())
                {
                    TurnAround();
                }
            }
        }
    }

    private void StartMoving()
    {
        // Zero speed marks an enemy that has not started yet, so later visibility events do not
        // reset its heading.
        if (currentSpeed == 0)
        {
            currentSpeed = speed;
            rb.velocity = new Vector2(currentSpeed, rb.velocity.y);
            // Left is reached by starting right and turning once, which also mirrors the scale and
            // sprite.
            if (HorizontalDirection.Left.Equals(direction))
            {
                TurnAround();
            }
        }
    }

    private void TurnAround()
    {
        if (canTurnAround)
        {
            transform.localScale = new Vector3(
                -transform.localScale.x,
                transform.localScale.y,
                transform.localScale.z);
            currentSpeed *= -1;
            if (!flipSprite)
            {
                spriteRenderer.flipX = !spriteRenderer.flipX;
            }
            StartCoroutine(TurnAroundCooldownCoroutine());
        }
    }

    private IEnumerator TurnAroundCooldownCoroutine()
    {
        canTurnAround = false;
        // The cooldown lasts one frame, and FixedUpdate may run several times within it, so
        // repeated detections in that span cannot flip the enemy back and forth.
        yield return null;
        canTurnAround = true;
    }

    public void PlayWalkSound()
    {
        AKUtils.PlaySoundIfNotNull(audioSource, walkSound);
    }
}
