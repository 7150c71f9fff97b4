// Plain stand-in for Unity's audio (UnityEngine.AudioSource, AudioClip and UnityEngine.Audio's mixer types).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioSourceCurveType { CustomRolloff, SpatialBlend, ReverbZoneMix, Spread }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioBehaviour : Behaviour { }

    public sealed class AudioSource : AudioBehaviour
    {
        readonly Dictionary<AudioSourceCurveType, AnimationCurve> curves = new Dictionary<AudioSourceCurveType, AnimationCurve>();
        AudioClip m_Clip;
        float m_Volume = 1f;
        public AudioClip clip { get => m_Clip; set { if (m_Clip != value) isPlaying = false; m_Clip = value; } }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) => curves[type] = curve;
        public AnimationCurve GetCustomCurve(AudioSourceCurveType type) => curves.TryGetValue(type, out var c) ? c : null;

        public void Play()
        {
            if (m_Clip == null) return;
            time = 0f;
            isPlaying = true;
        }

        public void Stop() { isPlaying = false; time = 0f; }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();

        void Update()
        {
            if (!isPlaying) return;
            if (m_Clip == null) { Stop(); return; }
            time += Time.unscaledDeltaTime * Math.Abs(pitch);
            if (time < m_Clip.length) return;
            if (loop && m_Clip.length > 0f) time %= m_Clip.length;
            else Stop();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public AudioMixerSnapshot CurrentSnapshot { get; internal set; }
        /// <summary>
        /// Always stores the value and returns true, unlike Unity, which returns false for a name
        /// that is not an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(AudioMixer audioMixer) { this.audioMixer = audioMixer; }
        public AudioMixer audioMixer { get; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixerSnapshot(AudioMixer audioMixer) { this.audioMixer = audioMixer; }
        public AudioMixer audioMixer { get; }
        /// <summary>
        /// Switches at once and ignores timeToReach, where Unity blends over that time.
        /// </summary>
        public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.CurrentSnapshot = this; }
    }
}
