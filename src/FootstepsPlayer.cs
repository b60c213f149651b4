/*
 * Tracks the surface a child trigger last touched and plays the matching footstep sound in
 * PlayFootstep. A collider with FloorSoundType selects the first FloorSound whose name equals its
 * floorType. A plain Floor or Destroyable collider goes back to the default sound.
 */
using UnityEngine;

public class FootstepsPlayer : MonoBehaviour, IChildOnTriggerEnter2D
{
    [SerializeField] private AbstractSoundSwap defaultFootstepsSound = null;

    [SerializeField] private FloorSound[] footstepsSounds = null;

    private AudioSource audioSource;
    private AbstractSoundSwap currentFloorSound;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// The child argument is ignored; only the collider that was entered decides the sound.
    /// </summary>
    public void OnChildTriggerEnter2D(ChildCollider child, Collider2D collider)
    {
        if (collider.TryGetComponent<FloorSoundType>(out FloorSoundType floorComponent))
        {
            bool found = false;
            // The loop stops at the first match; if no name matches, the previously chosen sound
            // stays.
            for (int i = 0; i < footstepsSounds.Length && !found; i++)
            {
                if (footstepsSounds[i].name == floorComponent.floorType)
                {
                    currentFloorSound = footstepsSounds[i].stepSound;
                    found = true;
                }
            }
        }
        else if (collider.CompareTag("Floor") || collider.CompareTag("Destroyable"))
        {
            // Null makes PlayFootstep fall back to defaultFootstepsSound.
            currentFloorSound = null;
        }
    }

    private void PlayFootstep()
    {
        if (currentFloorSound != null)
        {
            AKUtils.PlaySoundIfNotNull(audioSource, currentFloorSound);
        }
        else
        {
            AKUtils.PlaySoundIfNotNull(audioSource, defaultFootstepsSound);
        }
    }
}
