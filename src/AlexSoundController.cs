/*
 * Offers play methods for Alex's sounds. Jump uses its own AudioSource so it can be stopped on its
 * own, and the other sounds share an sfx source. When no sfx source is assigned, Start falls back
 * to this object's AudioSource.
 */
using UnityEngine;

public class AlexSoundController : MonoBehaviour
{
    [SerializeField] private AudioSource sfxAudioSource;
    [SerializeField] private AudioSource jumpAudioSource;
    [SerializeField] private AbstractSoundSwap jumpSound;
    [SerializeField] private AbstractSoundSwap afterJumpSound;
    [SerializeField] private AbstractSoundSwap punchSound;
    [SerializeField] private AbstractSoundSwap crouchSound;

    private bool firstAfterJumpIgnored;

    private void Start()
    {
        if (!sfxAudioSource)
        {
            sfxAudioSource = GetComponent<AudioSource>();
        }
    }

    public void PlayJump()
    {
        AKUtils.PlaySoundIfNotNull(jumpAudioSource, jumpSound);
    }

    public void StopJump()
    {
        // The jump sound is cut short only in retro mode; otherwise it plays to the end.
        if (ModeSwapManager.RetroMode)
        {
            jumpAudioSource.Stop();
        }
    }

    public void PlayAfterJump()
    {
        // The very first after-jump request is skipped, and every later one plays.
        if (firstAfterJumpIgnored)
        {
            Play(afterJumpSound.Clip());
        }
        else
        {
            firstAfterJumpIgnored = true;
        }
    }

    public void PlayPunch()
    {
        Play(punchSound.Clip());
    }

    public void PlayCrouch()
    {
        Play(crouchSound.Clip());
    }

    private void Play(AudioClip clip)
    {
        // Every sound except the jump goes through this shared sfx source.
        AKUtils.PlaySoundIfNotNull(sfxAudioSource, clip);
    }
}
