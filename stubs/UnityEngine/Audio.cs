// Stand-in for the engine's (UnityEngine) sound: clips, sources, the listener and mixers. Nothing
// is heard; a source is playing until its clip's (or a one-shot's) length has passed (unscaled
// time), and mixers keep their floats.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] private float clipLength = 1;

        public float length => clipLength;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1;
        public float pitch = 1;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;
        [NonSerialized] private float startedAt;
        [NonSerialized] private float pausedAt;
        [NonSerialized] private float oneShotsEnd;

        private float Now => paused ? pausedAt : Runtime.unscaledTime;

        public float time
        {
            get => playing ? (Now - startedAt) * Math.Abs(pitch) % Length : 0;
            set => startedAt = Now - value / Math.Max(Math.Abs(pitch), 1e-3f);
        }

        private float Length => clip ? Math.Max(clip.length, 1e-3f) : 1e-3f;

        public bool isPlaying
        {
            get
            {
                if (paused) return false;
                if (Now < oneShotsEnd) return true;
                if (!playing) return false;
                if (!loop && (Now - startedAt) * Math.Abs(pitch) >= Length) playing = false;
                return playing;
            }
        }

        public void Play()
        {
            playing = clip;
            paused = false;
            startedAt = Runtime.unscaledTime;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip) oneShotsEnd = Math.Max(oneShotsEnd, Now + clip.length / Math.Max(Math.Abs(pitch), 1e-3f));
        }

        public void Stop() { playing = false; paused = false; oneShotsEnd = 0; }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedAt = Runtime.unscaledTime;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            float pause = Runtime.unscaledTime - pausedAt;
            startedAt += pause;
            if (oneShotsEnd > pausedAt) oneShotsEnd += pause;
            paused = false;
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
