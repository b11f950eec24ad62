// Stands in for the engine's scene components that have no screen of their own here: Camera, Renderer
// (TrailRenderer), ParticleSystem (with MainModule and
// ParticleSystemStopAction), Animator, Animation, AudioSource and AudioType. They keep the state the
// scripts set and read; a particle system runs for its duration and then reports it stopped, sounds
// and clips "play" for a nominal second unless looping.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Screen the projections map to (a portrait phone).
        internal const float ScreenWidth = 1080f;
        internal const float ScreenHeight = 1920f;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && WorldRunner.IsLive(c) && c.gameObject.CompareTag("MainCamera"))
                        return c;
                }
                return null;
            }
        }

        public int pixelWidth => targetTexture != null ? targetTexture.width : (int)ScreenWidth;
        public int pixelHeight => targetTexture != null ? targetTexture.height : (int)ScreenHeight;

        // Pixels from the bottom-left of the screen; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float w = pixelWidth, h = pixelHeight;
            Quaternion rot = transform.rotation;
            Vector3 right = rot * new Vector3(1f, 0f, 0f);
            Vector3 up = rot * new Vector3(0f, 1f, 0f);
            Vector3 forward = rot * new Vector3(0f, 0f, 1f);
            Vector3 rel = position - transform.position;
            float lx = Dot(rel, right), ly = Dot(rel, up), lz = Dot(rel, forward);
            if (orthographic)
            {
                float unit = (h * 0.5f) / (orthographicSize == 0f ? 1f : orthographicSize);
                return new Vector3(w * 0.5f + lx * unit, h * 0.5f + ly * unit, lz);
            }
            float focal = (h * 0.5f) / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float z = Math.Abs(lz) < 1e-6f ? 1e-6f : lz;
            return new Vector3(w * 0.5f + lx / z * focal, h * 0.5f + ly / z * focal, lz);
        }

        static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material material
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        // A copy of the array, as Unity hands out.
        public Material[] materials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public int positionCount { get; private set; }

        public void Clear()
        {
            positionCount = 0;
        }
    }

    public enum ParticleSystemStopAction
    {
        None,
        Disable,
        Destroy,
        Callback,
    }

    // Plays for its duration (from Play, or on becoming active when playOnAwake), then stops unless
    // looping. On stopping, its stop action runs: Callback sends OnParticleSystemStopped to the
    // object's scripts, Disable deactivates the object, Destroy destroys it. Deactivating the object
    // stops it silently.
    public class ParticleSystem : Component
    {
        // Set from view files by name.
        float duration = 1f;
        bool loop;
        bool playOnAwake = true;
        float simulationSpeed = 1f;
        ParticleSystemStopAction stopAction;

        // Run state, not copied by Instantiate: a copy starts afresh.
        [NonSerialized] bool playing;
        [NonSerialized] bool paused;
        [NonSerialized] bool stopping;
        [NonSerialized] bool wasLive;
        [NonSerialized] float elapsed;

        public ParticleSystem()
        {
            WorldRunner.Ensure();
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }

            public bool loop
            {
                get { return system.loop; }
                set { system.loop = value; }
            }

            public bool playOnAwake
            {
                get { return system.playOnAwake; }
                set { system.playOnAwake = value; }
            }

            public float simulationSpeed
            {
                get { return system.simulationSpeed; }
                set { system.simulationSpeed = value; }
            }

            public ParticleSystemStopAction stopAction
            {
                get { return system.stopAction; }
                set { system.stopAction = value; }
            }
        }

        public MainModule main => new MainModule(this);
        public bool isPlaying => playing && !paused;
        public float time => elapsed;

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (!playing)
                elapsed = 0f;
            playing = true;
            paused = false;
            stopping = false;
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            if (playing)
                paused = true;
        }

        public void Stop()
        {
            Stop(true);
        }

        // The stop action runs at the next frame, as Unity reports it once the last particle is gone.
        public void Stop(bool withChildren)
        {
            if (!playing && !paused)
                return;
            playing = false;
            paused = false;
            stopping = true;
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
        }

        internal void Tick(float dt)
        {
            bool live = WorldRunner.IsLive(this);
            if (!live)
            {
                if (wasLive)
                {
                    playing = false;
                    paused = false;
                    stopping = false;
                }
                wasLive = false;
                return;
            }
            if (!wasLive)
            {
                wasLive = true;
                if (playOnAwake && !playing)
                {
                    Play();
                    return;
                }
            }
            if (playing && !paused)
            {
                elapsed += dt * simulationSpeed;
                if (!loop && elapsed >= duration)
                {
                    playing = false;
                    stopping = true;
                }
            }
            if (stopping)
            {
                stopping = false;
                Stopped();
            }
        }

        void Stopped()
        {
            switch (stopAction)
            {
                case ParticleSystemStopAction.Callback:
                    gameObject.SendMessage("OnParticleSystemStopped", SendMessageOptions.DontRequireReceiver);
                    break;
                case ParticleSystemStopAction.Disable:
                    gameObject.SetActive(false);
                    break;
                case ParticleSystemStopAction.Destroy:
                    Destroy(gameObject);
                    break;
            }
        }
    }

    // Parameters are kept per instance outside the object, so a copy made by Instantiate starts with
    // fresh ones, as in Unity.
    public class Animator : Behaviour
    {
        sealed class Parameters
        {
            public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
            public readonly HashSet<string> triggers = new HashSet<string>();
            public string state = "";
        }

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Animator, Parameters> table = new System.Runtime.CompilerServices.ConditionalWeakTable<Animator, Parameters>();

        Parameters P => table.GetValue(this, _ => new Parameters());

        public float speed { get; set; } = 1f;
        // The state last started with Play, for tests.
        public string currentState => P.state;

        public void SetBool(string name, bool value)
        {
            P.bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            P.triggers.Add(name);
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            P.state = stateName ?? "";
        }

        // Triggers are consumed by the next frame's transition.
        private void LateUpdate()
        {
            P.triggers.Clear();
        }
    }

    public class Animation : Behaviour
    {
        // Nominal clip length in seconds; settable from view files.
        float length = 1f;
        [NonSerialized] float left;
        [NonSerialized] string playing;

        public bool playAutomatically { get; set; } = true;
        public bool isPlaying => playing != null;

        public bool Play()
        {
            return Play("default");
        }

        public bool Play(string animation)
        {
            playing = animation ?? "default";
            left = length;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }

        public void Stop()
        {
            playing = null;
        }

        public void Stop(string name)
        {
            if (playing == name)
                playing = null;
        }

        private void Update()
        {
            if (playing == null)
                return;
            left -= Time.deltaTime;
            if (left <= 0f)
                playing = null;
        }
    }

    public enum AudioType
    {
        UNKNOWN = 0,
        ACC = 1,
        AIFF = 2,
        IT = 10,
        MOD = 12,
        MPEG = 13,
        OGGVORBIS = 14,
        S3M = 17,
        WAV = 20,
        XM = 21,
        XMA = 22,
        VAG = 23,
        AUDIOQUEUE = 24,
    }

    // A sound "plays" for a nominal second, or until stopped when looping.
    public class AudioSource : Behaviour
    {
        const float nominal = 1f;
        [NonSerialized] float left;
        [NonSerialized] bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => playing;
        // The clip last started, by Play or PlayOneShot, for tests.
        public AudioClip lastPlayed { get; private set; }

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            left = nominal;
            lastPlayed = clip;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
                return;
            playing = true;
            left = Math.Max(left, nominal);
            lastPlayed = clip;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        private void Update()
        {
            if (!playing || loop)
                return;
            left -= Time.deltaTime;
            if (left <= 0f)
                playing = false;
        }
    }
}
