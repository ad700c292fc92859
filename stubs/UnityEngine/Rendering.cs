// Part of the plain stand-in for the Unity engine API (not Unity itself): camera, renderers, materials,
// meshes, sprites, lights, render settings, animation, audio and particle holders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> s_enabled = new List<Camera>();
        public float fieldOfView = 60f, nearClipPlane = 0.3f, orthographicSize = 5f;
        public bool orthographic;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        [NonSerialized] float m_aspect = -1f;
        public float aspect { get => m_aspect > 0f ? m_aspect : (float)Screen.width / Math.Max(1, Screen.height); set => m_aspect = value; }

        internal override void EngineMessage(string message)
        {
            if (message == "OnEnable") s_enabled.Add(this);
            else if (message == "OnDisable") s_enabled.Remove(this);
        }
        /// <summary>First enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { foreach (var c in s_enabled) if (!c.m_destroyed && c.m_go.CompareTag("MainCamera")) return c; return null; } }

        float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        // Screen point -> camera-local point (x right, y up, z forward) at depth z.
        Vector3 ViewLocal(Vector3 p, float z)
        {
            float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
            return orthographic ? new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z)
                                : new Vector3(nx * TanHalf * aspect * z, ny * TanHalf * z, z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            var t = transform; var near = ViewLocal(p, nearClipPlane);
            return new Ray(t.position + t.rotation * near, t.rotation * (orthographic ? Vector3.forward : near));
        }
        /// <summary>Exact inverse of ScreenPointToRay; z is the depth along the camera's forward.</summary>
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var t = transform;
            var l = Quaternion.Inverse(t.rotation) * (w - t.position);
            float sx = orthographic ? orthographicSize * aspect : (Math.Abs(l.z) < 1e-9f ? 1e-9f : l.z) * TanHalf * aspect;
            float sy = orthographic ? orthographicSize : (Math.Abs(l.z) < 1e-9f ? 1e-9f : l.z) * TanHalf;
            return new Vector3((l.x / sx + 1f) * 0.5f * Screen.width, (l.y / sy + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        internal Material() { name = "Material"; }
        public Material(Material source)
        {
            name = source.name;
            m_colors = new Dictionary<string, Color>(source.m_colors);
        }
        internal override Object CloneAsset() => new Material(this);
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string n, Color c) => m_colors[n] = c;
        public Color GetColor(string n) => m_colors.TryGetValue(n, out var c) ? c : Color.white;
    }

    public class Mesh : Object { public Bounds bounds = new Bounds(Vector3.zero, Vector3.one); }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material[] m_materials = new Material[0];
        [NonSerialized] bool m_instanced;
        public Material sharedMaterial
        {
            get { if (m_materials.Length == 0) m_materials = new[] { new Material { name = "Default-Material" } }; return m_materials[0]; }
            set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; m_instanced = false; }
        }
        public Material[] sharedMaterials { get => (Material[])m_materials.Clone(); set { m_materials = (Material[])(value ?? new Material[0]).Clone(); m_instanced = false; } }
        /// <summary>As Unity: first access gives this renderer its own copies of its materials.</summary>
        public Material material { get { Instance(); return m_materials[0]; } set => sharedMaterial = value; }
        public Material[] materials { get { Instance(); return (Material[])m_materials.Clone(); } set => sharedMaterials = value; }
        void Instance()
        {
            _ = sharedMaterial;
            if (m_instanced) return;
            for (int i = 0; i < m_materials.Length; i++)
                if (m_materials[i] != null) m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)" };
            m_instanced = true;
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; public bool flipX; }

    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f; }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public static class RenderSettings
    {
        public static Color ambientLight, fogColor;
        public static float ambientIntensity, fogDensity, fogStartDistance, fogEndDistance;
        public static bool fog;
        public static FogMode fogMode;
        public static Material skybox;
        static RenderSettings() => ResetAll();
        internal static void ResetAll()
        {
            ambientLight = new Color(0.2f, 0.2f, 0.2f); fogColor = Color.gray; ambientIntensity = 1f; fogDensity = 0.01f;
            fogStartDistance = 0f; fogEndDistance = 300f; fog = false; fogMode = FogMode.ExponentialSquared; skybox = null;
        }
    }

    // ---------------- animation ----------------
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public class AnimationClip : Object { public float length = 1f; public WrapMode wrapMode; }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public WrapMode wrapMode;
        internal double m_start; internal float m_time; internal bool m_playing;
        public float length => clip != null ? clip.length : 1f;
        public float time
        {
            get => m_playing ? (float)(Time.s_time - m_start) * speed : m_time;
            set { m_time = value; m_start = Time.s_time - (speed != 0f ? value / speed : 0f); }
        }
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
    }

    /// <summary>Legacy animation: a played state runs for its clip length (1 s by default) unless it loops.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name creates a state with an empty clip named after it, so Play(name)
                // below always finds a state and returns true. Unity's indexer gives null for a
                // name with no clip, and Play returns false when nothing could be played.
                if (!m_states.TryGetValue(name, out var s))
                    m_states[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name } };
                return s;
            }
        }
        public void AddClip(AnimationClip c, string name) => this[name].clip = c;
        bool Running(AnimationState s)
        {
            if (!s.m_playing || !enabled || !m_go.activeInHierarchy) return false;
            var w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip != null ? s.clip.wrapMode : WrapMode.Default;
            return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || s.time < s.length;
        }
        public bool isPlaying { get { foreach (var s in m_states.Values) if (Running(s)) return true; return false; } }
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name)
        {
            var st = this[name];
            bool running = Running(st);
            foreach (var s in m_states.Values) if (s != st) s.m_playing = false;
            if (!running) { st.m_playing = true; st.time = 0f; }
            return true;
        }
        public void Stop() { foreach (var s in m_states.Values) { s.m_playing = false; s.m_time = 0f; } }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) => m_name == name;
    }
    /// <summary>Parameters and the last played state; states last 1 s.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        Dictionary<string, object> m_params = new Dictionary<string, object>();
        [NonSerialized] string m_state;
        [NonSerialized] double m_stateStart;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // The layer argument is ignored and any name is accepted. Unity plays the state on the
            // given layer and looks the state up in the controller.
            m_state = stateName;
            m_stateStart = Time.s_time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime / Math.Max(speed, 1e-6f));
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo
        { m_name = m_state, length = 1f, normalizedTime = m_state == null ? 0f : (float)(Time.s_time - m_stateStart) * speed };
        /// <summary>
        /// Any name is stored. Unity only sets parameters defined in the controller and warns for
        /// other names.
        /// </summary>
        public void SetBool(string n, bool v) => m_params[n] = v;
        public bool GetBool(string n) => m_params.TryGetValue(n, out var v) && v is bool b && b;
    }

    // ---------------- audio ----------------
    public class AudioClip : Object { public float length { get; set; } = 1f; }

    /// <summary>isPlaying stays true for the clip length (unscaled time) or while looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float pitch = 1f;
        [SerializeField] float m_volume = 1f;
        [NonSerialized] bool m_playing;
        [NonSerialized] double m_start;
        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
        bool Live => enabled && m_go != null && m_go.activeInHierarchy && !m_go.m_isAsset;
        float Pitch => Math.Max(Math.Abs(pitch), 1e-6f);
        public bool isPlaying => Live && m_playing && clip != null && (loop || (Time.s_unscaledTime - m_start) * Pitch < clip.length);
        public void Play() { if (Live) { m_playing = true; m_start = Time.s_unscaledTime; } }
        public void Stop() { m_playing = false; }
        internal override void EngineMessage(string message)
        {
            if (message == "OnEnable" && playOnAwake && clip != null) Play();
            else if (message == "OnDisable") Stop();
        }
    }

    // ---------------- particles ----------------
    /// <summary>Plays when active (play on awake) or after Play, until Stop; the emission module writes through.</summary>
    public class ParticleSystem : Component
    {
        [SerializeField] internal bool m_emission = true, m_playOnAwake = true;
        [NonSerialized] int m_state; // 0 untouched (play on awake), 1 playing, 2 stopped

        public struct EmissionModule
        {
            internal ParticleSystem m_ps;
            public bool enabled { get => m_ps.m_emission; set => m_ps.m_emission = value; }
        }
        public EmissionModule emission => new EmissionModule { m_ps = this };
        /// <summary>
        /// The system only stops when Stop is called. In Unity a non-looping system also stops on
        /// its own once its duration and particle lifetimes have ended.
        /// </summary>
        public bool isPlaying => m_go != null && m_go.activeInHierarchy && !m_go.m_isAsset && (m_state == 1 || (m_state == 0 && m_playOnAwake));
        public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.m_state = 1; }
        public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.m_state = 2; }
        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }
}
