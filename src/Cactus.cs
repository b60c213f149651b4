/*
 * Enemy that keeps its sprite turned toward the object returned by AKUtils.Alex() and blows itself
 * up once triggered. Contact between a "Player"-tagged collider and one of its enabled child
 * colliders, or a hit from an "Alex Punch Wave" trigger, only sets the "explode" animator trigger
 * and plays the shrink sound. The real work waits in the public Explode, which this class never
 * calls itself: it spawns particles, plays the death and explosion sounds at its position, fires
 * one projectile per configured direction and destroys the object.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(AudioSource))]
public class Cactus : MonoBehaviour, IChildOnTriggerEnter2D
{
    [Header("Projectiles")]
    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private float projectilesSpeed;
    [SerializeField] private Vector2[] projectilesDirections;

    [Header("Sound")]
    [SerializeField] private AbstractSoundSwap jumpSound;
    [SerializeField] private AbstractSoundSwap shrinkSound;
    [SerializeField] private AbstractSoundSwap deathSound;
    [SerializeField] private AbstractSoundSwap explotionSound;

    private Animator animator;
    private ParticlesSwap particlesSwap;
    private AudioSource audioSource;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        particlesSwap = GetComponent<ParticlesSwap>();
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Mirror the sprite whenever the target is strictly to the right; an equal x leaves it
        // unflipped.
        spriteRenderer.flipX = AKUtils.Alex().transform.position.x > transform.position.x;
    }

    public void OnChildTriggerEnter2D(ChildCollider child, Collider2D collider)
    {
        if (child.enabled && collider.CompareTag("Player"))
        {
            // Turning the child collider off first makes each child fire once; later player
            // contacts through it fail the enabled check.
            child.enabled = false;
            ActivateExplosion();
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Alex Punch Wave"))
        {
            ActivateExplosion();
        }
    }

    private void ActivateExplosion()
    {
        animator.SetTrigger("explode");
        AKUtils.PlaySoundIfNotNull(audioSource, shrinkSound);
    }

    public void Explode()
    {
        // ParticlesSwap comes from an optional GetComponent lookup, so a missing one just skips
        // the particles.
        particlesSwap?.Spawn(transform.position);
        AudioManager.Instance.PlaySoundInPosition(deathSound.Clip(), transform.position);
        AudioManager.Instance.PlaySoundInPosition(explotionSound.Clip(), transform.position);
        SpawnProjectiles();
        // Projectiles are spawned before Destroy and take this object's position; the object
        // itself is removed at frame end.
        Destroy(gameObject);
    }

    private void SpawnProjectiles()
    {
        foreach (Vector2 projectileDirection in projectilesDirections)
        {
            GameObject projectile = Instantiate(projectilePrefab, transform.position, Quaternion.identity);
            // Normalizing makes every projectile move at projectilesSpeed whatever the stored
            // length; e.g. (3,4) becomes (0.6,0.8) times the speed.
            projectile.GetComponent<Rigidbody2D>().velocity = projectileDirection.normalized * projectilesSpeed;
        }
    }

    public void PlayJumpSound()
    {
        AKUtils.PlaySoundIfNotNull(audioSource, jumpSound);
    }
}
