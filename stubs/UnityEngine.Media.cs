// Stand-in for the Unity engine: AudioSource, AudioMixer and snapshots (UnityEngine.Audio), ParticleSystem,
// PlayableDirector (UnityEngine.Playables) and VideoPlayer (UnityEngine.Video). Not Unity: plain stand-ins
// that keep the state the scripts set and read, their time running with the frame loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>Plays its clip for the clip's length: isPlaying, time, Play, Pause, PlayOneShot, PlayDelayed.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip audioClip;
        /// <summary>Giving the source another clip stops it.</summary>
        public AudioClip clip { get { return audioClip; } set { if (value != audioClip) Stop(); audioClip = value; } }
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;
        bool playing, paused;
        float delay;
        /// <summary>The clips played with PlayOneShot, kept for the host to read.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public bool isPlaying { get { return playing && delay <= 0f; } }
        /// <summary>Starts the clip from the beginning; on a paused source it resumes where it paused.</summary>
        public void Play() { if (!paused) time = 0f; playing = true; paused = false; delay = 0f; }
        public void PlayDelayed(float seconds) { playing = true; paused = false; delay = seconds; time = 0f; }
        public void Pause() { if (playing) paused = true; playing = false; }
        public void Stop() { playing = false; paused = false; time = 0f; }
        public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
        void Awake() { if (playOnAwake && clip != null) Play(); }
        void Update()
        {
            if (!playing) return;
            if (delay > 0f) { delay -= Time.deltaTime; return; }
            time += Time.deltaTime * pitch;
            if (clip == null || time < clip.length) return;
            if (loop) time -= clip.length; else { playing = false; time = 0f; }
        }
    }


    /// <summary>Keeps what the scripts set; Play, Stop and Clear change isPlaying and the particle count.</summary>
    public class ParticleSystem : Component
    {
        bool playing = true;
        public float emissionRate = 10f;
        public int particleCount;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Clear() { particleCount = 0; }
        public void Clear(bool withChildren) { particleCount = 0; }
        public void Pause() { playing = false; }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }
        internal MinMaxGradient lifetimeColor;
        internal bool lifetimeColorEnabled;

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.lifetimeColorEnabled; } set { system.lifetimeColorEnabled = value; } }
            public MinMaxGradient color { get { return system.lifetimeColor; } set { system.lifetimeColor = value; } }
        }
        public struct MinMaxGradient
        {
            public Gradient gradient;
            public Color color;
            public MinMaxGradient(Gradient gradient) { this.gradient = gradient; color = Color.white; }
            public MinMaxGradient(Color color) { gradient = null; this.color = color; }
            public static implicit operator MinMaxGradient(Gradient g) { return new MinMaxGradient(g); }
            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
        }
    }
}

namespace UnityEngine.Audio
{

    /// <summary>Keeps its exposed float parameters; GetFloat is false for one it doesn't expose.</summary>
    public class AudioMixer : Object
    {
        public readonly Dictionary<string, float> exposedParameters = new Dictionary<string, float>();
        public bool SetFloat(string name, float value)
        {
            if (!exposedParameters.ContainsKey(name)) return false;
            exposedParameters[name] = value;
            return true;
        }
        public bool GetFloat(string name, out float value) { return exposedParameters.TryGetValue(name, out value); }
        public AudioMixerSnapshot FindSnapshot(string name) { return new AudioMixerSnapshot { name = name, audioMixer = this }; }
        internal AudioMixerSnapshot currentSnapshot;
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        /// <summary>The snapshot most recently transitioned to, kept for the host to read.</summary>
        public static AudioMixerSnapshot current;
        public void TransitionTo(float timeToReach) { current = this; if (audioMixer != null) audioMixer.currentSnapshot = this; }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    /// <summary>Plays a timeline of the given duration: time runs while playing and stops at the end.</summary>
    public class PlayableDirector : Behaviour
    {
        public double time;
        public double duration = 1.0;
        public bool playOnAwake;
        public PlayState state { get; private set; }
        public void Play() { state = PlayState.Playing; }
        public void Pause() { state = PlayState.Paused; }
        public void Stop() { state = PlayState.Paused; time = 0; }
        public void Evaluate() { }
        void Awake() { if (playOnAwake) Play(); }
        void Update()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            if (time >= duration) { time = duration; state = PlayState.Paused; }
        }
    }
}

namespace UnityEngine.Video
{
    /// <summary>A video clip: its frame count and frame rate. A placeholder file (.video) states them as "frames fps".</summary>
    public class VideoClip : Object
    {
        public ulong frameCount;
        public double frameRate = 30.0;
        public double length { get { return frameCount / frameRate; } }
        internal static VideoClip Read(string file)
        {
            string[] parts = File.ReadAllText(file).Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            return new VideoClip { frameCount = ulong.Parse(parts[0]), frameRate = double.Parse(parts[1], CultureInfo.InvariantCulture) };
        }
    }

    /// <summary>Plays a clip: Prepare then prepareCompleted, frame and time advancing with the frame loop, loopPointReached at the end.</summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public VideoClip clip;
        public RenderTexture targetTexture;
        public bool isLooping;
        public bool isPrepared { get; private set; }
        /// <summary>Playing once prepared; paused only after Pause, not while stopped or preparing.</summary>
        public bool isPlaying { get { return playing && isPrepared; } }
        public bool isPaused { get; private set; }
        bool preparing, playing;
        double clock;
        readonly Dictionary<ushort, bool> mutes = new Dictionary<ushort, bool>();

        public ulong frameCount { get { return clip != null ? clip.frameCount : 0; } }
        public float frameRate { get { return clip != null ? (float)clip.frameRate : 0f; } }
        public double length { get { return clip != null ? clip.length : 0; } }
        public double time
        {
            get { return clock; }
            set { clock = Math.Max(0, Math.Min(value, length)); }
        }
        public long frame
        {
            get { return clip == null ? -1 : (long)Math.Floor(clock * clip.frameRate + 1e-6); }
            set { if (clip != null) time = value / clip.frameRate; }
        }
        public void Prepare() { if (!isPrepared) preparing = true; }
        public void Play()
        {
            if (!isPrepared) { preparing = true; }
            playing = true; isPaused = false;
        }
        public void Pause() { playing = false; isPaused = true; }
        public void SetDirectAudioMute(ushort track, bool mute) { mutes[track] = mute; }
        public bool GetDirectAudioMute(ushort track) { return mutes.TryGetValue(track, out bool m) && m; }
        void Update()
        {
            if (preparing && clip != null)
            {
                preparing = false; isPrepared = true;
                prepareCompleted?.Invoke(this);
                return;
            }
            if (!isPlaying || !isPrepared || clip == null) return;
            clock += Time.deltaTime;
            if (clock >= length)
            {
                if (isLooping) clock -= length; else { clock = length; playing = false; }
                loopPointReached?.Invoke(this);
            }
        }
    }
}
