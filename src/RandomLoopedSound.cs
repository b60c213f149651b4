/*
 * Repeatedly plays clips from sound on this object's AudioSource. Play starts after initialOffset,
 * either on enable or when the object becomes visible, and waits each clip's length or loopDelay
 * between plays. As an AbstractSwap, a Swap during playback sets a flag that Update turns into a
 * stop and an immediate restart of the loop. Pausing mutes the source rather than stopping the
 * loop.
 */
using Assets.Scripts.Manager;
using System.Collections;
using UnityEngine;

public class RandomLoopedSound : AbstractSwap
{
    public AbstractSoundSwap sound;

    [SerializeField] private float initialOffset = 0.0f;
    [SerializeField] private float loopDelay = 0.0f;
    [SerializeField] private bool autoDelay = false;
    [SerializeField] private bool startPlayingOnBecameVisible = false;

    private AudioSource audioSource = null;
    /// <summary>
    /// True while LoopSound is running; Swap restarts only an active loop.
    /// </summary>
    private bool playing = false;
    /// <summary>
    /// Set by Swap and handled in the next Update.
    /// </summary>
    private bool restart = false;

    protected override void Awake()
    {
        base.Awake();
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // Subscribed in Start and removed in OnDestroy.
        PauseManager.Instance.pauseDelegate += OnPause;
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        if (!startPlayingOnBecameVisible)
            StartCoroutine(StartSound()); 
    }

    private void Update()
    {
        if (restart)
        {
            Stop();
            // A restart skips initialOffset, so play resumes at once.
            StartCoroutine(LoopSound());
            restart = false;
        }
    }

    private void OnBecameVisible()
    {
        if (startPlayingOnBecameVisible)
            StartCoroutine(StartSound());
    }

    private void OnBecameInvisible()
    {
        if (startPlayingOnBecameVisible)
            Stop();
    }

    private void OnDisable()
    {
        Stop();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Stop();
        PauseManager.Instance.pauseDelegate -= OnPause;
    }

    private IEnumerator StartSound()
    {
        yield return new WaitForSeconds(initialOffset);
        StartCoroutine(LoopSound());
    }

    private IEnumerator LoopSound()
    {
        playing = true;
        // Ends when the object is deactivated or sound is null or destroyed.
        while (gameObject.activeInHierarchy && sound)
        {
            if (sound)
            {
                AudioClip clip = sound.Clip();
                AKUtils.PlaySoundIfNotNull(audioSource, clip);
                if (autoDelay && clip)
                {
                    // Realtime waits ignore the time scale, so the loop keeps going while time is
                    // stopped; pausing mutes it instead.
                    yield return new WaitForSecondsRealtime(clip.length);
                }
                else
                {
                    yield return new WaitForSecondsRealtime(loopDelay);
                }
            }
        }
        playing = false;
    }

    private void Stop()
    {
        audioSource.Stop();
        // Stops both the wait before the first play and any running loop, so a Swap no longer
        // restarts it.
        StopAllCoroutines();
        // Cleared here because a stopped coroutine never reaches its own reset of playing.
        playing = false;
    }

    public override void Swap()
    {
        if (playing)
            restart = true;
    }

    public void OnPause(bool paused)
    {
        audioSource.mute = paused;
    }
}
