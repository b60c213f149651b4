/*
 * Routes music, ambient loops, one-shot effects, dialogue and UI sounds to fixed AudioSources, and
 * drives effect and volume parameters on the AudioMixer reached through a music source's output
 * group. Music plays on a retro source and a remake source at the same time, and Swap mutes the
 * one for the inactive mode, so changing mode flips mute flags and mixer values instead of
 * restarting clips. Lowpass and reverb keep a logical flag apart from the mixer value, so Swap and
 * other callers can cut an effect for a while and reapply it later. Awake must run before any
 * mixer call, since it finds the mixer and captures the ambient and environment levels into static
 * fields.
 */
using Assets.Scripts.Manager;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;

public class AudioManager : AbstractSwap {
    /// <summary>
    /// Names of exposed mixer parameters. Each must match a parameter exposed on the mixer asset,
    /// or GetFloat and SetFloat return false and the value is quietly not applied.
    /// </summary>
    private static readonly string MASTER_VOLUME = "masterVolume";
    private static readonly string MUSIC_PARENT_VOLUME = "musicParentVolume";
    private static readonly string SFX_PARENT_VOLUME = "sfxParentVolume";
    private static readonly string AMBIENT_VOLUME = "ambientVolume";
    private static readonly string ENVIRONMENT_VOLUME = "environmentVolume";
    private static readonly string SFX_LOWPASS = "sfxLowpass";
    private static readonly string MUSIC_LOWPASS = "musicLowpass";
    private static readonly string REVERB = "reverb";

    private static readonly float STANDARD_LOWPASS = 22000f;
    /// <summary>
    /// -80 dB is the lowest attenuation a Unity mixer group takes, so this level works as silence.
    /// </summary>
    private static readonly float MUTED_VOLUME = -80.0f;
    private static readonly float DISABLED_REVERB = -10000f;
    /// <summary>
    /// Lower clamp applied before Log10 in SetVolume, so a slider of 0 gives Log10(0.0001) * 20 =
    /// -80 dB instead of negative infinity.
    /// </summary>
    private static readonly float MIN_MIXER_VOLUME = 0.0001f;

    public static AudioManager Instance { get; private set; }

    [SerializeField]
    private bool ignoreSwapMode;

    /// <summary>
    /// Gates ChangeMusicPitch, though ModeSwapManager.ImminentSwap lets a pitch change through even
    /// when this is false.
    /// </summary>
    public bool LowPitchAllowed { get; set; }

    #region Audio Sources
    [Header("Audio Sources")]
    [SerializeField]
    private AudioSource retroMusicAudioSource;
    [SerializeField]
    [FormerlySerializedAs("musicAudioSource")]
    private AudioSource remakeMusicAudioSource;
    [SerializeField]
    private AudioSource crossFadeMusicAudioSource;
    [SerializeField]
    private AudioSource soundsAudioSource;
    [SerializeField]
    private AudioSource ambientAudioSource;
    [SerializeField]
    private AudioSource dialoguesAudioSource;
    [SerializeField]
    private AudioSource uiAudioSource;

    [SerializeField]
    private GameObject soundPlayerPrefab;
    #endregion

    #region Ambient
    [Header("Ambient")]
    [SerializeField]
    private AbstractSoundSwap underwaterAmbient;
    #endregion

    #region Music
    [Header("Music")]
    [SerializeField]
    private AbstractSoundSwap mainMusic;
    [SerializeField]
    private AbstractSoundSwap underwaterMusic;
    [SerializeField]
    private AbstractSoundSwap motorbikeMusic;
    [SerializeField]
    private AbstractSoundSwap aircraftMusic;
    [SerializeField]
    private AbstractSoundSwap boatMusic;
    [SerializeField]
    private AbstractSoundSwap peticopterMusic;
    #endregion

    #region Sounds
    [Header("Sounds")]
    [SerializeField]
    private AbstractSoundSwap redBubblePunchFeedbackSound;
    #endregion

    #region Effects
    [Header("Effects")]
    [SerializeField]
    private bool startWithLowpass = false;
    [SerializeField]
    private float underwaterSfxLowpass;
    [SerializeField]
    private float menuMusicLowpass;
    private AudioMixer mixer;
    #endregion

    /// <summary>
    /// Static, so the first Awake fills them and later instances never re-read the mixer, which
    /// keeps a level left at -80 dB by an earlier instance from being taken as the original.
    /// </summary>
    private static float? originalAmbientVolume = null;
    private static float? originalEnvironmentVolume = null;

    /// <summary>
    /// Logical state of each effect. It can be true while the mixer holds the cleared value, as in
    /// retro mode or after a remembered disable, and Swap relies on it to reapply the effect.
    /// </summary>
    private bool lowpassEnabled;
    private bool reverbEnabled;

    protected override void Awake() {
        // A duplicate removes only this component and skips the rest of Awake.
        if (AudioManager.Instance != null) {
            Debug.LogWarning("There are more than one instance of type " + GetType());
            Destroy(this);
            return;
        } else {
            AudioManager.Instance = this;
        }

        // Only the kept instance reaches the base Awake.
        base.Awake();

        // The mixer comes from the remake source if assigned, else the retro one, so whichever is
        // used needs an output mixer group set; every later mixer call goes through this one
        // mixer.
        if (this.remakeMusicAudioSource) {
            this.mixer = this.remakeMusicAudioSource.outputAudioMixerGroup.audioMixer;
        } else {
            this.mixer = this.retroMusicAudioSource.outputAudioMixerGroup.audioMixer;
        }

        // The captured values are the levels the ambient and environment groups have at this
        // moment; Swap and EnableAmbientAndEnvironment read them back through .Value.
        if (originalAmbientVolume == null || originalEnvironmentVolume == null) {
            mixer.GetFloat(AMBIENT_VOLUME, out float ambientVolumeTmp);
            originalAmbientVolume = ambientVolumeTmp;
            mixer.GetFloat(ENVIRONMENT_VOLUME, out float environmentVolumeTmp);
            originalEnvironmentVolume = environmentVolumeTmp;
        }

        LowPitchAllowed = true;

        // Resets the global listener gain to full; SetVolume works on mixer parameters and does
        // not change this.
        AudioListener.volume = 1f;
    }

    /// <summary>
    /// Runs as a coroutine so it can wait two frames before starting the music.
    /// </summary>
    private IEnumerator Start() {
        // Reset effects
        if (startWithLowpass) {
            EnableSfxLowpass();
        } else {
            DisableSfxLowpass();
        }
        DisableReverb();
        DisableMusicLowpass();

        // Each run adds a new PunchFeedbackSound to every tagged object, so this is only safe to
        // call once per scene.
        AddFeedBackToRedBubbles();

        // Swap comes after the effect reset, so lowpassEnabled and reverbEnabled already hold
        // their start values when Swap decides whether to reapply them.
        Swap();

        // Last couple frames for music resume or splash screen actions.
        yield return null;
        yield return null;

        // The music sources are started only when a movement or swim controller is found or no
        // Alex is found. Otherwise they stay stopped here.
        if (AKUtils.AlexMovementController() != null || AKUtils.AlexSwimController() != null || !AKUtils.Alex()) {
            if (remakeMusicAudioSource) {
                remakeMusicAudioSource.Play();
            }

            if (retroMusicAudioSource) {
                retroMusicAudioSource.Play();
            }
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        // 10 on each slider is full scale, so the mixer is left at 0 dB for whatever loads next. A
        // duplicate leaves the volumes alone.
        if (AudioManager.Instance == this) {
            SetVolume(10, 10, 10);
        }
    }

    /// <summary>
    /// A null AbstractSoundSwap or null clip is ignored. Each PlaySound overload ends on
    /// soundsAudioSource through PlayOneShot, so sounds layer and PauseSounds pauses them all
    /// together.
    /// </summary>
    public void PlaySound(AbstractSoundSwap abstractSoundSwap) {
        if (abstractSoundSwap) {
            this.PlaySound(abstractSoundSwap.Clip());
        }
    }

    public void PlaySound(AudioClip clip) {
        PlaySound(soundsAudioSource, clip);
    }

    /// <summary>
    /// Shared by the effect, dialogue and UI routes. A null source or clip makes the call do
    /// nothing.
    /// </summary>
    private void PlaySound(AudioSource source, AudioClip clip) {
        if (clip != null && source != null) {
            source.PlayOneShot(clip);
        }
    }

    public void PlaySoundInPosition(AudioClip sound, Vector3 position) {
        PlaySoundInPosition(sound, position, 1f);
    }

    public void PlaySoundInPosition(AbstractSoundSwap sound, Vector3 position) {
        if (sound != null) {
            this.PlaySoundInPosition(sound.Clip(), position);
        }
    }


    /// <summary>
    /// Spawns a separate player object so the sound comes from a world position with its own pitch.
    /// The clone is activated only after its clip and pitch are set, so if the prefab is stored
    /// inactive its components are enabled with both already in place.
    /// </summary>
    public void PlaySoundInPosition(AudioClip sound, Vector3 position, float pitch) {
        if (sound) {
            GameObject clonedSoundPlayer = Instantiate(soundPlayerPrefab, position, default(Quaternion));
            clonedSoundPlayer.GetComponent<SoundPlayer>().Sound = sound;
            clonedSoundPlayer.GetComponent<AudioSource>().pitch = pitch;
            clonedSoundPlayer.SetActive(true);
        }
    }

    /// <summary>
    /// In classic mode nothing changes, not even the flag. In retro mode only the flag is set, so
    /// the cutoff is applied later when Swap returns to remake mode.
    /// </summary>
    public void EnableSfxLowpass() {
        if (!Singleton<ModeSwapManager>.Instance.classicMode) {
            if (!ModeSwapManager.RetroMode) {
                this.mixer.SetFloat(SFX_LOWPASS, underwaterSfxLowpass);
            }

            lowpassEnabled = true;
        }
    }

    public void DisableSfxLowpass() {
        this.DisableSfxLowpass(false);
    }

    /// <summary>
    /// With rememberCurrentState true the mixer cutoff is cleared but lowpassEnabled is kept, which
    /// lets Swap or a later EnableSfxLowpass bring the effect back.
    /// </summary>
    public void DisableSfxLowpass(bool rememberCurrentState) {
        this.mixer.SetFloat(SFX_LOWPASS, STANDARD_LOWPASS);

        if (!rememberCurrentState) {
            this.lowpassEnabled = false;
        }
    }

    /// <summary>
    /// The music lowpass has no remembered flag, and Swap never touches it.
    /// </summary>
    public void EnableMusicLowpass() {
        if (!Singleton<ModeSwapManager>.Instance.classicMode) {
            mixer.SetFloat(MUSIC_LOWPASS, menuMusicLowpass);
        }
    }

    public void DisableMusicLowpass() {
        mixer.SetFloat(MUSIC_LOWPASS, STANDARD_LOWPASS);
    }

    /// <summary>
    /// The mixer value is written only outside retro mode, but the flag is set either way, so
    /// RestoreReverb and Swap can apply it after a change of mode.
    /// </summary>
    public void EnableReverb() {
        if (!RetroMode) {
            mixer.SetFloat(REVERB, 0);
        }

        this.reverbEnabled = true;
    }

    /// <summary>
    /// Restores the reverb to the last successfully set state. Useful for effect where the reverb cut out is necessary, but should return to its previous state.
    /// </summary>
    public void RestoreReverb() {
        // A false flag leaves the mixer untouched, so any disabled value set earlier stays.
        if (this.reverbEnabled) {
            this.EnableReverb();
        }
    }

    public void DisableReverb() {
        this.DisableReverb(false);
    }

    /// <summary>
    /// <param name="rememberCurrentState">If true, the current reverb state will be remembered and able to be restored in the future using the RestoreReverb call. </param>/>
    /// </summary>
    public void DisableReverb(bool rememberCurrentState) {
        // The mixer value is always cleared. Only the flag depends on rememberCurrentState.
        mixer.SetFloat(REVERB, DISABLED_REVERB);
        
        if (!rememberCurrentState) {
            this.reverbEnabled = false;
        }
    }

    public void ChangeMusicPitch(float pitch, float time) {
        if (this.LowPitchAllowed || ModeSwapManager.ImminentSwap) {
            // Each call starts its own ramp coroutine.
            StartCoroutine(ChangeMusicPitchCoroutine(pitch, time));
        }
    }

    /// <summary>
    /// Ramps linearly from the remake source's current pitch and writes the same pitch to all three
    /// music sources each frame. Example: from 1 to 0.5 over 2 s, after 0.5 s the fraction is 0.25
    /// and the pitch is 1 + (-0.5 * 0.25) = 0.875.
    /// </summary>
    private IEnumerator ChangeMusicPitchCoroutine(float pitch, float time) {
        float sourceMusicPitch = remakeMusicAudioSource.pitch;
        float targetMusicPitch = pitch;
        float targetMusicPitchTime = Time.time + time;
        float pitchIncrement = targetMusicPitch - sourceMusicPitch;

        // A time of 0 skips the loop, so the pitch is set at once below.
        while (Time.time < targetMusicPitchTime) {
            // Fraction of the ramp done, running from 0 to 1.
            float current = 1 - ((targetMusicPitchTime - Time.time) / time);
            float newPitch = sourceMusicPitch + (pitchIncrement * current);

            this.remakeMusicAudioSource.pitch = newPitch;
            this.retroMusicAudioSource.pitch = newPitch;
            this.crossFadeMusicAudioSource.pitch = newPitch;

            yield return new WaitForEndOfFrame();
        }

        // The final frame inside the loop stops short of a fraction of 1, so the exact target is
        // written here.
        this.remakeMusicAudioSource.pitch = pitch;
        this.retroMusicAudioSource.pitch = pitch;
        this.crossFadeMusicAudioSource.pitch = pitch;
    }

    public void PlayUnderwaterAmbient() {
        PlayAmbient(underwaterAmbient.Clip());
    }

    /// <summary>
    /// Stop comes before the clip change so the new loop starts from its beginning. A null clip
    /// leaves the current ambient playing.
    /// </summary>
    private void PlayAmbient(AudioClip clip) {
        if (clip) {
            ambientAudioSource.Stop();
            ambientAudioSource.clip = clip;
            ambientAudioSource.Play();
        }
    }

    /// <summary>
    /// Each named helper passes its inspector AbstractSoundSwap to PlayTripleMusic.
    /// </summary>
    public void PlayMainMusic() {
        PlayTripleMusic(mainMusic);
    }

    public void PlayUnderwaterMusic() {
        PlayTripleMusic(underwaterMusic);
    }

    public void PlayMotorbikeMusic() {
        PlayTripleMusic(motorbikeMusic);
    }

    public void PlayBoatMusic() {
        PlayTripleMusic(boatMusic);
    }

    public void PlayPeticopterMusic() {
        PlayTripleMusic(peticopterMusic);
    }

    public void PlayAircraftMusic() {
        PlayTripleMusic(aircraftMusic);
    }

    /// <summary>
    /// Sets and starts only this one source. The other mode's source keeps whatever it was playing.
    /// </summary>
    public void PlayRemakeMusic(AudioClip clip) {
        if (clip) {
            remakeMusicAudioSource.clip = clip;
            remakeMusicAudioSource.Play();
        }
    }

    public void PlayRetroMusic(AudioClip clip) {
        if (clip) {
            retroMusicAudioSource.clip = clip;
            retroMusicAudioSource.Play();
        }
    }

    /// <summary>
    /// Only the source for the current mode gets the clip, so after a swap it keeps playing on the
    /// now-muted source and is no longer heard.
    /// </summary>
    public void PlayOneShotMusic(AudioClip clip) {
        if (clip) {
            if (RetroMode) {
                retroMusicAudioSource.PlayOneShot(clip);
            } else {
                remakeMusicAudioSource.PlayOneShot(clip);
            }
        }
    }

    public void PlayOneShotDualMusic(AbstractSoundSwap music) {
        if (music != null) {
            PlayOneShotDualMusic(music.retroSound, music.RemakeSound());
        }
    }

    /// <summary>
    /// Each side stops its looped clip before the one-shot, so only the one-shot is heard. A null
    /// clip or source skips that side, leaving its music running.
    /// </summary>
    public void PlayOneShotDualMusic(AudioClip retroClip, AudioClip remakeClip) {
        if (retroClip && retroMusicAudioSource) {
            retroMusicAudioSource.Stop();
            retroMusicAudioSource.PlayOneShot(retroClip);
        }

        if (remakeClip && remakeMusicAudioSource) {
            remakeMusicAudioSource.Stop();
            remakeMusicAudioSource.PlayOneShot(remakeClip);
        }
    }

    public void PlayTripleMusic(AbstractSoundSwap abstractSoundSwap) {
        if (abstractSoundSwap != null) {
            PlayTripleMusic(abstractSoundSwap.classicSound, abstractSoundSwap.retroSound, abstractSoundSwap.RemakeSound());
        }
    }

    /// <summary>
    /// In classic mode the retro source plays the classic clip, otherwise the retro clip. The
    /// remake source always gets the remake clip. Starting both lets the mute flags set by Swap
    /// decide which one is heard, and a null clip leaves that source as it was.
    /// </summary>
    public void PlayTripleMusic(AudioClip classicClip, AudioClip retroClip, AudioClip remakeClip) {
        if (Singleton<ModeSwapManager>.Instance.classicMode) {
            if (classicClip) {
                retroMusicAudioSource.clip = classicClip;
                retroMusicAudioSource.Play();
            }
        } else if (retroClip) {
            retroMusicAudioSource.clip = retroClip;
            retroMusicAudioSource.Play();
        }

        if (remakeClip) {
            remakeMusicAudioSource.clip = remakeClip;
            remakeMusicAudioSource.Play();
        }
    }

    /// <summary>
    /// Both sources stop, so the muted one can't be heard again after a swap.
    /// </summary>
    public void StopMusic() {
        retroMusicAudioSource.Stop();
        remakeMusicAudioSource.Stop();
    }

    public void PlayMusicCrossFade(AbstractSoundSwap music, float delay) {
        if (music != null) {
            PlayMusicCrossFade(music.Clip(), delay);
        }
    }

    /// <summary>
    /// The outgoing clip moves to the crossfade source at full volume and the new clip goes to the
    /// remake source at volume 0. Nothing here changes the volumes afterward, so the new music
    /// stays silent until MusicCrossfade is called.
    /// </summary>
    public void PlayMusicCrossFade(AudioClip music, float delay) {
        crossFadeMusicAudioSource.volume = 1;
        remakeMusicAudioSource.volume = 0;

        crossFadeMusicAudioSource.clip = remakeMusicAudioSource.clip;
        // Copying the playback time makes the outgoing music carry on from where it was instead of
        // restarting.
        crossFadeMusicAudioSource.time = remakeMusicAudioSource.time;

        remakeMusicAudioSource.clip = music;

        if (delay > 0) {
            StartCoroutine(DelayedCrossfadeCoroutine(delay));
        } else {
            crossFadeMusicAudioSource.Play();
            remakeMusicAudioSource.Play();
        }
    }

    /// <summary>
    /// Starts both sources in the same frame, after the delay, so the crossfade lines up.
    /// </summary>
    public IEnumerator DelayedCrossfadeCoroutine(float delay) {
        yield return new WaitForSeconds(delay);

        crossFadeMusicAudioSource.Play();
        remakeMusicAudioSource.Play();
    }

    /// <summary>
    /// Determines the progression of the music crossfade. 
    /// </summary>
    /// <param name="value">A value between 0 and 1; 0 being the state of the music prior before the play music crossfade command was called, and 1 being the state of the music immediately after the command has been made.</param>
    public void MusicCrossfade(float value) {
        // Example: 0.25 sets the crossfade source to 0.75 and the remake source to 0.25.
        // Out-of-range values are clamped first, so 1.4 acts as 1.
        value = Mathf.Clamp01(value);

        crossFadeMusicAudioSource.volume = 1 - value;
        remakeMusicAudioSource.volume = value;
    }

    /// <summary>
    /// Checks if music crossfade is still ongoing. 
    /// </summary>
    /// <returns>True, if the music crossfade is still ongoing. False otherwise.</returns>
    public bool IsPlayingCrossfade() {
        return crossFadeMusicAudioSource.isPlaying;
    }

    /// <summary>
    /// In retro mode it unmutes retro music, mutes remake, ambient and crossfade sources, drops
    /// environment and ambient to -80 dB and clears the sfx lowpass and reverb while keeping their
    /// flags. The remake branch reverses this, restoring the levels captured in Awake and
    /// reapplying the effects whose flags are set.
    /// </summary>
    public override void Swap() {
        if (!ignoreSwapMode) {
            if (RetroMode) {
                if (retroMusicAudioSource) {
                    this.retroMusicAudioSource.mute = false;
                }

                if (remakeMusicAudioSource) {
                    this.remakeMusicAudioSource.mute = true;
                }

                if (ambientAudioSource) {
                    this.ambientAudioSource.mute = true;
                }

                if (this.crossFadeMusicAudioSource != null) {
                    this.crossFadeMusicAudioSource.mute = true;
                }

                this.mixer.SetFloat(ENVIRONMENT_VOLUME, MUTED_VOLUME);
                this.mixer.SetFloat(AMBIENT_VOLUME, MUTED_VOLUME);
                // Passing true keeps the flags, so the remake branch of a later Swap can restore
                // both effects.
                DisableSfxLowpass(true);
                DisableReverb(true);
            } else {
                if (this.retroMusicAudioSource != null) {
                    this.retroMusicAudioSource.mute = true;
                }

                if (this.remakeMusicAudioSource != null) {
                    this.remakeMusicAudioSource.mute = false;
                }

                if (this.ambientAudioSource != null) {
                    this.ambientAudioSource.mute = false;
                }

                if (this.crossFadeMusicAudioSource != null) {
                    this.crossFadeMusicAudioSource.mute = false;
                }

                this.mixer.SetFloat(ENVIRONMENT_VOLUME, originalEnvironmentVolume.Value);
                this.mixer.SetFloat(AMBIENT_VOLUME, originalAmbientVolume.Value);

                if (this.lowpassEnabled) {
                    // This goes back through EnableSfxLowpass, so classic mode still blocks the
                    // cutoff.
                    this.EnableSfxLowpass();
                }

                this.RestoreReverb();
            }
        }
    }

    #region Red Bubble Feedback
    private void AddFeedBackToRedBubbles() {
        // FindGameObjectsWithTag returns only active objects, so red bubbles that are inactive
        // when Start runs get no feedback component.
        GameObject[] redBubbles = GameObject.FindGameObjectsWithTag("Red Bubble");

        foreach (GameObject redBubble in redBubbles) {
            PunchFeedbackSound punchFeedbackSound = redBubble.AddComponent<PunchFeedbackSound>();
            punchFeedbackSound.feedbackSound = this.redBubblePunchFeedbackSound;
        }
    }
    #endregion

    public void PlayDialogueSound(AudioClip sound) {
        this.PlaySound(this.dialoguesAudioSource, sound);
    }

    public void PlayUISound(AudioClip sound) {
        this.PlaySound(this.uiAudioSource, sound);
    }

    public void PlayUISound(AbstractSoundSwap sound) {
        if (sound) {
            this.PlaySound(this.uiAudioSource, sound.Clip());
        }
    }

    /// <summary>
    /// Pauses all three music sources. Ambient, dialogue and UI sources are left running, and
    /// PauseSounds covers only the general effect source.
    /// </summary>
    public void PauseMusic() {
        this.remakeMusicAudioSource.Pause();
        this.retroMusicAudioSource.Pause();
        this.crossFadeMusicAudioSource.Pause();
    }

    public void UnpauseMusic() {
        this.remakeMusicAudioSource.UnPause();
        this.retroMusicAudioSource.UnPause();
        this.crossFadeMusicAudioSource.UnPause();
    }

    public void PauseSounds() {
        this.soundsAudioSource.Pause();
    }

    public void UnpauseSounds() {
        this.soundsAudioSource.UnPause();
    }

    /**
     * https://www.gamedev.net/forums/topic/691004-converting-slider-values-to-decibel-for-master-mixer-control/5351406/?page=3
     */
    public void SetVolume(int master, int music, int sfx) {
        // The slider (0 to 10) becomes 20 * log10(slider / 10), clamped to -80..0 dB, and the Lerp
        // maps the relative value back to the same decibels. Example: 5 gives 0.5, Log10 is
        // -0.301, so -6.02 dB, relative 0.925, Lerp result -6.02 dB. A slider of 0 gives -80 dB,
        // and values over 10 clamp to 0 dB.
        float masterVolumeSliderValue = Mathf.Log10(Mathf.Clamp((float)master / 10, MIN_MIXER_VOLUME, 1)) * 20;
        float relativeMasterVolume = (masterVolumeSliderValue + 80) / 80; // Relative value between 0 and 1 so it can be used in a Lerp

        float musicParentVolumeSliderValue = Mathf.Log10(Mathf.Clamp((float)music / 10, MIN_MIXER_VOLUME, 1)) * 20;
        float relativeMusicParentVolume = (musicParentVolumeSliderValue + 80) / 80; // Relative value between 0 and 1 so it can be used in a Lerp

        float sfxParentVolumeSliderValue = Mathf.Log10(Mathf.Clamp((float)sfx / 10, MIN_MIXER_VOLUME, 1)) * 20;
        float relativeSfxParentVolume = (sfxParentVolumeSliderValue + 80) / 80; // Relative value between 0 and 1 so it can be used in a Lerp

        this.mixer.SetFloat(MASTER_VOLUME, Mathf.Lerp(-80, 0, relativeMasterVolume));
        this.mixer.SetFloat(MUSIC_PARENT_VOLUME, Mathf.Lerp(-80, 0, relativeMusicParentVolume));
        this.mixer.SetFloat(SFX_PARENT_VOLUME, Mathf.Lerp(-80, 0, relativeSfxParentVolume));
    }

    public void EnableAmbientAndEnvironment() {
        // Restores the captured levels without checking the mode; in retro mode the next Swap will
        // mute them again.
        this.mixer.SetFloat(AMBIENT_VOLUME, originalAmbientVolume.Value);
        this.mixer.SetFloat(ENVIRONMENT_VOLUME, originalEnvironmentVolume.Value);
    }

    public void DisableAmbientAndEnvironment() {
        this.mixer.SetFloat(AMBIENT_VOLUME, MUTED_VOLUME);
        this.mixer.SetFloat(ENVIRONMENT_VOLUME, MUTED_VOLUME);
    }
}
