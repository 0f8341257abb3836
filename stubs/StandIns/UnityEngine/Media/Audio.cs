// Stand-in for Unity's sound and particle components: UnityEngine.AudioClip, AudioSource (state only: Play/Stop/Pause,
// isPlaying until the clip's length has passed unless it loops, PlayOneShot records the shot), AudioListener (static
// volume/pause) and ParticleSystem (Play/Stop/Pause/Clear with isPlaying over its main module's duration). No sound.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
    public sealed class AudioClip : Object
    {
        public float length { get; private set; } = 1;
        public int channels { get; private set; } = 2;
        public int frequency { get; private set; } = 44100;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, channels = channels, frequency = frequency, length = lengthSamples / (float)frequency };
        /// <summary>Stand-in: a blank clip of the given name and length in seconds.</summary>
        public static AudioClip Placeholder(string name, float seconds = 1) => new AudioClip { name = name, length = seconds };
    }
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        float m_volume = 1, m_pitch = 1;
        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
        public float pitch { get => m_pitch; set => m_pitch = Mathf.Clamp(value, -3, 3); }
        public bool loop, mute, playOnAwake = true, bypassEffects, ignoreListenerPause, ignoreListenerVolume;
        public float spatialBlend, panStereo, reverbZoneMix = 1, dopplerLevel = 1, spread, minDistance = 1, maxDistance = 500;
        public int priority = 128;
        bool playing, paused; float startAt, pausedAt;
        /// <summary>Stand-in record of PlayOneShot calls (clip, volume scale), newest last.</summary>
        public readonly List<(AudioClip clip, float volumeScale)> oneShots = new List<(AudioClip, float)>();
        float Now => Time.unscaledTime;
        float Elapsed => ((paused ? pausedAt : Now) - startAt) * Mathf.Abs(m_pitch);
        public bool isPlaying => playing && !paused && clip != null && (loop || Elapsed < clip.length);
        public float time { get { if (!playing || clip == null) return 0; var e = Elapsed; return loop && clip.length > 0 ? e % clip.length : Mathf.Min(e, clip.length); } set { startAt = (paused ? pausedAt : Now) - value / Mathf.Max(0.0001f, Mathf.Abs(m_pitch)); } }
        public int timeSamples { get => clip != null ? (int)(time * clip.frequency) : 0; set { if (clip != null) time = value / (float)clip.frequency; } }
        public void Play() { if (clip == null) return; playing = true; paused = false; startAt = Now; }
        public void Play(ulong delay) => Play();
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { startAt += Now - pausedAt; paused = false; } }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) oneShots.Add((clip, volumeScale)); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
        void OnDisable() { if (playing) Pause(); }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant, constantMin, constantMax;
            public MinMaxCurve(float c) { constant = constantMin = constantMax = c; }
            public MinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
        public struct MinMaxGradient
        {
            public Color color, colorMin, colorMax;
            public MinMaxGradient(Color c) { color = colorMin = colorMax = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
        internal sealed class Settings
        {
            public float duration = 5, simulationSpeed = 1, startLifetimeF = 5, rate = 10; public bool loop = true, playOnAwake = true, emission = true;
            public MinMaxCurve startLifetime = 5, startSpeed = 5, startSize = 1, startDelay = 0, startRotation = 0, rateOverTime = 10;
            public MinMaxGradient startColor = Color.white; public int maxParticles = 1000;
            public ParticleSystemSimulationSpace simulationSpace; public ParticleSystemScalingMode scalingMode; public bool useUnscaledTime;
        }
        Settings s = new Settings();
        public struct MainModule
        {
            readonly Settings s; internal MainModule(Settings s) { this.s = s; }
            public float duration { get => s.duration; set => s.duration = value; }
            public bool loop { get => s.loop; set => s.loop = value; }
            public bool playOnAwake { get => s.playOnAwake; set => s.playOnAwake = value; }
            public float simulationSpeed { get => s.simulationSpeed; set => s.simulationSpeed = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
            public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
            public MinMaxCurve startDelay { get => s.startDelay; set => s.startDelay = value; }
            public MinMaxCurve startRotation { get => s.startRotation; set => s.startRotation = value; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
            public int maxParticles { get => s.maxParticles; set => s.maxParticles = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => s.simulationSpace; set => s.simulationSpace = value; }
            public ParticleSystemScalingMode scalingMode { get => s.scalingMode; set => s.scalingMode = value; }
            public bool useUnscaledTime { get => s.useUnscaledTime; set => s.useUnscaledTime = value; }
        }
        public struct EmissionModule
        {
            readonly Settings s; internal EmissionModule(Settings s) { this.s = s; }
            public bool enabled { get => s.emission; set => s.emission = value; }
            public MinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value; }
        }
        public MainModule main => new MainModule(s);
        public EmissionModule emission => new EmissionModule(s);
        bool playing, paused, emitting; float startAt, pausedAt, stopAt; int emitted;
        float Now => s.useUnscaledTime ? Time.unscaledTime : Time.time;
        float Elapsed => ((paused ? pausedAt : Now) - startAt) * s.simulationSpeed;
        float Life => s.startLifetime.constantMax;
        /// <summary>Playing from Play until (not looping) duration + particle lifetime, or Stop + lifetime.</summary>
        public bool isPlaying => playing && !paused && (emitting ? (s.loop || Elapsed < s.startDelay.constant + s.duration + Life) : (Now - stopAt) * s.simulationSpeed < Life);
        public bool isEmitting => playing && !paused && emitting && (s.loop || Elapsed < s.startDelay.constant + s.duration);
        public bool isStopped => !isPlaying && !paused;
        public bool isPaused => paused;
        public float time { get => playing ? (s.loop && s.duration > 0 ? Elapsed % s.duration : Mathf.Min(Elapsed, s.duration)) : 0; set => startAt = Now - value; }
        [Obsolete] public bool loop { get => s.loop; set => s.loop = value; }
        [Obsolete] public float duration => s.duration;
        IEnumerable<ParticleSystem> All(bool withChildren) { yield return this; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in All(withChildren)) p.PlaySelf(); }
        void PlaySelf() { if (paused) { startAt += Now - pausedAt; paused = false; return; } if (isEmitting) return; playing = emitting = true; startAt = Now; emitted = 0; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var p in All(withChildren)) { if (!p.playing) continue; p.emitting = false; p.paused = false; p.stopAt = p.Now; if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.playing = false; }
        }
        public void Pause(bool withChildren = true) { foreach (var p in All(withChildren)) if (p.playing && !p.paused) { p.paused = true; p.pausedAt = p.Now; } }
        public void Clear(bool withChildren = true) { foreach (var p in All(withChildren)) { p.emitted = 0; if (!p.emitting) p.playing = false; } }
        public void Simulate(float t, bool withChildren = true, bool restart = true) { if (restart) { playing = emitting = true; emitted = 0; } startAt = Now - t; paused = true; pausedAt = Now; }
        public void Emit(int count) { if (!playing) { playing = true; startAt = stopAt = Now; } emitted += count; }
        void OnEnable() { if (s.playOnAwake) Play(false); }
    }
}
