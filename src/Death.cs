/*
 * Chaser that plays a spawn sound on every enable, then idles for sleepSeconds before it steers
 * straight at the player object at a constant speed. Within minAlexDistance it stops, it does
 * nothing once GameController reports the player dead, and overlapping the player while active
 * calls AlexDies. It destroys itself when it leaves the camera view.
 */
using System.Collections;
using UnityEngine;
using Assets.Scripts.Manager;

public class Death : MonoBehaviour
{
    [SerializeField] private float sleepSeconds = 3;
    [SerializeField] private float minAlexDistance;
    public float speed = 3;
    [SerializeField] private RandomSoundSwap spawnSound;

    private Rigidbody2D rb;
    private bool active;
    private SpriteRenderer spriteRenderer;
    private AudioSource audioSource;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        AKUtils.PlaySoundIfNotNull(audioSource, spawnSound);
        StartCoroutine(ActivationCoroutine());
    }

    private void Update()
    {
        if (active && !GameController.Instance.DeadAlex)
        {
            if(Vector2.Distance(transform.position, AKUtils.Alex().transform.position) <= minAlexDistance)
            {
                // Inside the minimum distance the body halts and its sprite flip is left as it
                // was.
                rb.velocity = Vector2.zero;
                return;
            }
            rb.velocity = (AKUtils.Alex().transform.position - transform.position).normalized * speed;
            // Mirror the sprite while moving right.
            spriteRenderer.flipX = rb.velocity.x > 0;
        }
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (active && AKUtils.IsAlex(collider))
        {
            // OnTriggerStay2D repeats for every step of overlap, so a body already touching the
            // player when the sleep ends still kills it.
            GameController.Instance.AlexDies();
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    private IEnumerator ActivationCoroutine()
    {
        // Until this wait ends, both Update and the trigger ignore the player.
        yield return new WaitForSeconds(sleepSeconds);
        active = true;
    }
}
