/*
 * Plays select and submit sounds for a UI element, picking the retro or remake clip from
 * ModeSwapManager.RetroMode. The first selection after each enable can be skipped through
 * ignoreFirst, or a single one skipped on request through IgnoreNext. Submit sounds play once per
 * selection unless allowMultipleSubmits is set; selecting or deselecting rearms them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class OnSelectMakeSound : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler
{

    [FormerlySerializedAs("onSelectSfx")] [SerializeField] private AudioClip onSelectSfxRemake;
    [SerializeField] private AudioClip onSelectSfxRetro;

    [FormerlySerializedAs("onSubmitSfx")] [SerializeField] private AudioClip onSubmitSfxRemake;
    [SerializeField] private AudioClip onSubmitSfxRetro;
    public bool ignoreFirst;
    public bool allowMultipleSubmits;
    private bool alreadySubmited;
    private AudioSource audioSource;

    /// <summary>
    /// One-shot flag: when set, the next OnSelect clears it and stays silent.
    /// </summary>
    private bool mustIgnore;



    private void Awake()
    {
        mustIgnore = ignoreFirst;
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (mustIgnore)
        {
            mustIgnore = false;
        }
        else
        {
            // Select events can arrive before Start has fetched the AudioSource, so it is looked
            // up here too.
            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }

            PlaySound(onSelectSfxRetro, onSelectSfxRemake);
        }

        alreadySubmited = false;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        alreadySubmited = false;
    }

    /// <summary>
    /// Rearms both flags so the element behaves as new the next time it is enabled.
    /// </summary>
    private void OnDisable()
    {
        alreadySubmited = false;
        mustIgnore = ignoreFirst;
    }

    public void OnSubmit(BaseEventData eventData)
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }

        if (!alreadySubmited || allowMultipleSubmits)
        {
            alreadySubmited = true;
            PlaySound(onSubmitSfxRetro, onSubmitSfxRemake);
        }
    }

    /// <summary>
    /// AudioManager wins when present; the local AudioSource is the fallback, and with neither
    /// nothing plays.
    /// </summary>
    private void PlaySound(AudioClip retroSound, AudioClip remakeSound)
    {
        if (AudioManager.Instance)
        {
            if (ModeSwapManager.RetroMode)
            {
                AudioManager.Instance.PlayUISound(retroSound);
            }
            else
            {
                AudioManager.Instance.PlayUISound(remakeSound);
            }
        }
        else if (audioSource)
        {
            if (ModeSwapManager.RetroMode)
            {
                AKUtils.PlaySoundIfNotNull(audioSource, retroSound);
            }
            else
            {
                AKUtils.PlaySoundIfNotNull(audioSource, remakeSound);
            }
        }
    }

    public void IgnoreNext()
    {
        mustIgnore = true;
    }

}
