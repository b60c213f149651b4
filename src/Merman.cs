/*
 * Once first visible, bobs between its starting height and movementLength above it. Each time it
 * sinks below the start height it turns back up and fires one bubble per configured direction from
 * the spawn point, with an optional sound.
 */
using UnityEngine;

public class Merman : MonoBehaviour
{

    [Header("Movement")]
    [SerializeField] private float movementLength;
    [SerializeField] private float speed;

    [Header("Bubbles")]
    [SerializeField] private Transform spawn;
    [SerializeField] private GameObject bubblePrefab;
    [SerializeField] private float bubbleSpeed;
    [SerializeField] private Vector2[] bubblesDirection;
    [SerializeField] RandomSoundSwap bubbleSound;
    
    private Rigidbody2D rb;
    /// <summary>
    /// Only the starting y is kept; the movement is purely vertical.
    /// </summary>
    private float startPosition;
    private bool started;
    private AudioSource audioSource;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        startPosition = rb.position.y;
    }

    private void OnBecameVisible()
    {
        rb.velocity = new Vector2(0, speed);
        started = true;
    }

    void FixedUpdate()
    {
        if (started)
        {
            PingPongMovement();
        }
    }

    private void PingPongMovement()
    {
        // Velocity changes only past a bound, so between the bounds the body keeps its current
        // speed.
        if (rb.position.y > startPosition + movementLength)
        {
            rb.velocity = new Vector2(0, -speed);
            return;
        }
        else if (rb.position.y < startPosition)
        {
            rb.velocity = new Vector2(0, speed);
            ShootBubbles();
        }
    }

    private void ShootBubbles()
    {
        foreach (Vector2 bubbleDirection in bubblesDirection)
        {
            GameObject bubble = Instantiate(bubblePrefab);
            bubble.transform.position = spawn.position;
            // Directions are not normalized, so a bubble's speed is bubbleSpeed times the vector's
            // length.
            bubble.GetComponent<Rigidbody2D>().velocity = bubbleDirection * bubbleSpeed;
        }
        AudioClip clip = bubbleSound.Clip();
        // Clip may give no clip, in which case nothing is played.
        if(clip) audioSource.PlayOneShot(clip);
    }
}
