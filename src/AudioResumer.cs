/*
 * Records the AudioSource's playback position every frame and writes the last recorded value back
 * when the component is enabled again. On the first enable the recorded value is still 0, because
 * Awake has only just fetched the source.
 */
using UnityEngine;

public class AudioResumer : MonoBehaviour
{
    private AudioSource audioSource;

    private float time;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        time = audioSource.time;
    }

    private void OnEnable()
    {
        audioSource.time = time;
    }
}
