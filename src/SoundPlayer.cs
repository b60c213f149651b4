/*
 * Plays Sound once each time the object is enabled, then destroys the object once its AudioSource
 * stops playing. Sound must be set before the object is enabled.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    private AudioSource audioSource;

    public AudioClip Sound { get; set; }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        audioSource.PlayOneShot(Sound);
    }

    void Update()
    {
        // Checked every frame, so if nothing is playing by the first Update the object is
        // destroyed at once.
        if (!audioSource.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
