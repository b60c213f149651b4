/*
 * Counts hits against the balls' bounds and destroys the block through its Destroyable once the
 * count exceeds rebounds. Earlier bound hits and every floor hit play the rebound sound. Touching
 * the player destroys the block at once.
 */
using UnityEngine;

public class DestroyAfterRebounds : MonoBehaviour
{
    [SerializeField] private int rebounds = 0;
    [SerializeField] private AbstractSoundSwap reboundSfx = null;
    private int reboundsCount = 0;
    private Destroyable destroyable;
    private AudioSource audioSource;

    private void Awake()
    {
        destroyable = GetComponent<Destroyable>();
        audioSource = GetComponent<AudioSource>();
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Collision callbacks still reach a disabled script, so enabled is checked here, and it is
        // cleared before destruction so later contacts can't destroy the block a second time.
        if (enabled && collision.collider.CompareTag("Gooseka Balls Bounds"))
        {
            reboundsCount++;
            // With rebounds 2, hits one and two play the sound and the third destroys the block.
            if (reboundsCount > rebounds)
            {
                enabled = false;
                destroyable.DestroyBlock();
            }
            else
            {
                AKUtils.PlaySoundIfNotNull(audioSource, reboundSfx);
            }
        }        
        else if (enabled && collision.collider.CompareTag("Player"))
        {
            enabled = false;
            destroyable.DestroyBlock();
        }
        else if (enabled && collision.collider.CompareTag("Floor"))
        {
            AKUtils.PlaySoundIfNotNull(audioSource, reboundSfx);
        }
    }
}
