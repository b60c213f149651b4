/*
 * Destroys the object as soon as its AudioSource is no longer playing.
 */
using System.Collections;
using UnityEngine;

public class EndSoundDestroyer : MonoBehaviour
{
    IEnumerator Start()
    {
        // Waiting one frame first gives playback time to begin, so isPlaying isn't read before it
        // starts.
        yield return null;

        AudioSource source = GetComponent<AudioSource>();
        yield return new WaitWhile(() => source.isPlaying);
        Destroy(gameObject);
    }
}
