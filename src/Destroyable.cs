/*
 * Breakable block. Alex breaks it with a motorbike bumper or punch-wave trigger, or with a punch
 * passed in through HandleCollision. Breaking runs any sibling block action, spawns particles,
 * plays every hit sound and destroys the object.
 */
using UnityEngine;

public class Destroyable : MonoBehaviour, ICollisionHandler
{
    [SerializeField] private bool destroyableByAlex = true;
    [SerializeField] private ParticlesSwap particles;
    [SerializeField] private AbstractSoundSwap[] hitSounds;
    private IBlockAction action;
    private IPunchable punchable;

    private void Start()
    {
        action = GetComponent<IBlockAction>();
        punchable = GetComponent<IPunchable>();

        // With no sounds assigned, falls back to every sound swap component on the same object.
        if (hitSounds == null || hitSounds.Length == 0)
        {
            hitSounds = GetComponents<AbstractSoundSwap>();
        }
    }

    private void OnTriggerEnter2D(Collider2D collider) {
        if (destroyableByAlex) {
            if (enabled && (collider.CompareTag("Alex Motorbike Bumper") || collider.CompareTag("Alex Punch Wave")))
            {
                action?.OnBlockUsed();
                
                DestroyBlock();
            }
        }
    }

    public void HandleCollision(Collider2D collider)
    {
        // Requiring an active punch collider, then deactivating it, means one punch breaks at most
        // one block.
        if (destroyableByAlex && enabled && collider.CompareTag("Alex Punch") && collider.gameObject.activeInHierarchy)
        {
            punchable?.OnPunch();
            action?.OnBlockUsed();
            DestroyBlock();
            collider.gameObject.SetActive(false);
        }
    }

    public void DestroyBlock()
    {
        if (particles)
        {
            particles.Spawn(transform.position);
        }

        foreach (AbstractSoundSwap sound in hitSounds)
        {
            AudioManager.Instance.PlaySoundInPosition(sound, transform.position);
        }

        // Destroy is deferred to the end of the frame; disabling first makes further contacts in
        // this frame fail the enabled checks.
        enabled = false;

        Destroy(gameObject);
    }
}
