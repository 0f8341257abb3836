// Stand-in for Unity's sound and particle components: UnityEngine.AudioClip, AudioSource (state only: Play/Stop/Pause,
// isPlaying until the clip's length has passed unless it loops, PlayOneShot records the shot), AudioListener and
// ParticleSystem (Play/Stop with isPlaying over its duration and particle lifetime). No sound.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; } = 1;
        public int channels { get; private set; } = 2;
        public int frequency { get; private set; } = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, channels = channels, frequency = frequency, length = lengthSamples / (float)frequency };
    }
    public sealed class AudioListener : Behaviour
    {
    }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        float m_volume = 1, m_pitch = 1;
        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
        public float pitch { get => m_pitch; set => m_pitch = Mathf.Clamp(value, -3, 3); }
        public bool loop, mute, playOnAwake = true;
        public float spatialBlend;
        bool playing, paused; float startAt, pausedAt;
        /// <summary>Stand-in record of PlayOneShot calls (clip, volume scale), newest last.</summary>
        public readonly List<(AudioClip clip, float volumeScale)> oneShots = new List<(AudioClip, float)>();
        float Now => Time.unscaledTime;
        float Elapsed => ((paused ? pausedAt : Now) - startAt) * Mathf.Abs(m_pitch);
        public bool isPlaying => playing && !paused && clip != null && (loop || Elapsed < clip.length);
        public void Play() { if (clip == null) return; playing = true; paused = false; startAt = Now; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) oneShots.Add((clip, volumeScale)); }
        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
        void OnDisable() { if (playing) Pause(); }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>Main-module values the host may set (the system's asset data): duration, loop, particle lifetime, playOnAwake.</summary>
        public float hostDuration = 5, hostLifetime = 5;
        public bool hostLoop = true, hostPlayOnAwake = true;
        bool playing, paused, emitting; float startAt, pausedAt, stopAt;
        float Now => Time.time;
        float Elapsed => (paused ? pausedAt : Now) - startAt;
        /// <summary>Playing from Play until (not looping) duration + particle lifetime, or Stop + lifetime.</summary>
        public bool isPlaying => playing && !paused && (emitting ? (hostLoop || Elapsed < hostDuration + hostLifetime) : Now - stopAt < hostLifetime);
        public bool isEmitting => playing && !paused && emitting && (hostLoop || Elapsed < hostDuration);
        IEnumerable<ParticleSystem> All(bool withChildren) { yield return this; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p; }
        public void Play(bool withChildren = true) { foreach (var p in All(withChildren)) p.PlaySelf(); }
        void PlaySelf() { if (paused) { startAt += Now - pausedAt; paused = false; return; } if (isEmitting) return; playing = emitting = true; startAt = Now; }
        public void Stop(bool withChildren = true) { foreach (var p in All(withChildren)) if (p.playing && p.emitting) { p.emitting = false; p.paused = false; p.stopAt = p.Now; } }
        void OnEnable() { if (hostPlayOnAwake) Play(false); }
    }
}
