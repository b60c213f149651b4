/*
 * Plays clips through the global AudioManager or through this object's own AudioSource, depending
 * on playThroughAudioManager, and gates each entry point on the game mode. PlayClip plays only
 * outside classic mode and PlayClipClassic only inside it. PlayClipRetro and PlayClipRemake choose
 * by RetroMode, with the choice reversed while ImminentSwap is true. The AudioSource is fetched in
 * Start, or later on first use if a call comes first.
 */
using UnityEngine;
using Assets.Scripts.Manager;

public class EventSoundPlayer : MonoBehaviour
{
    [SerializeField] private bool playThroughAudioManager = false;
    private AudioSource audioSource = null;

    private void Start()
    {
        if (!playThroughAudioManager)
            audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// A random variation is chosen on every call, so repeated events can sound different.
    /// </summary>
    public void PlaySound(SoundVariations soundVariations)
    {
        PlayClip(soundVariations.RandomVariation());
    }

    public void PlayClip(AudioClip clip)
    {
        if (!ModeSwapManager.Instance.classicMode)
        {
            if (playThroughAudioManager)
                AudioManager.Instance.PlaySound(clip);
            else
            {
                // Covers a call that arrives before Start has fetched the source.
                if (audioSource == null)
                    audioSource = GetComponent<AudioSource>();
                AKUtils.PlaySoundIfNotNull(audioSource, clip);
            }
        }
    }
    public void PlayClipClassic(AudioClip clip)
    {
        if (ModeSwapManager.Instance.classicMode)
        {
            if (playThroughAudioManager)
                AudioManager.Instance.PlaySound(clip);
            else
            {
                if (audioSource == null)
                    audioSource = GetComponent<AudioSource>();
                AKUtils.PlaySoundIfNotNull(audioSource, clip);
            }
        }
    }
    public void PlayClipRetro(AudioClip clip)
    {
        // This is RetroMode XOR ImminentSwap: retro on with no swap pending plays, and retro on
        // with a swap pending does not.
        if ((ModeSwapManager.RetroMode && !ModeSwapManager.ImminentSwap) || 
            (!ModeSwapManager.RetroMode && ModeSwapManager.ImminentSwap))
        {
            if (playThroughAudioManager)
                AudioManager.Instance.PlaySound(clip);
            else
            {
                if (audioSource == null)
                    audioSource = GetComponent<AudioSource>();
                AKUtils.PlaySoundIfNotNull(audioSource, clip);
            }
        }
    }
    public void PlayClipRemake(AudioClip clip)
    {
        // The exact opposite of the retro test, so for any state exactly one of PlayClipRetro and
        // PlayClipRemake plays.
        if ((!ModeSwapManager.RetroMode && !ModeSwapManager.ImminentSwap) ||
            (ModeSwapManager.RetroMode && ModeSwapManager.ImminentSwap))
        {
            if (playThroughAudioManager)
                AudioManager.Instance.PlaySound(clip);
            else
            {
                if (audioSource == null)
                    audioSource = GetComponent<AudioSource>();
                AKUtils.PlaySoundIfNotNull(audioSource, clip);
            }
        }
    }
}
