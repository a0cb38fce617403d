// Stand-in for the Unity engine's built-in components (camera, renderers, animation, audio, particles, 2D physics,
// Android bridge): plain components that keep their state; nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox, SolidColor, Depth, Nothing }
    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes any Camera found, with no tag check; Unity's main needs the MainCamera tag.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public float orthographicSize { get; set; } = 6.4f;
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;
        public float aspect => (float)Screen.width / Screen.height;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// These conversions treat the camera as orthographic, unrotated and full-screen whatever
        /// its settings say. Unity applies the full projection.
        /// </summary>
        float UnitsPerPixel => orthographicSize * 2 / Screen.height;
        public Vector3 WorldToScreenPoint(Vector3 p) { var c = transform.position; return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { var c = transform.position; return new Vector3((s.x - Screen.width / 2f) * UnitsPerPixel + c.x, (s.y - Screen.height / 2f) * UnitsPerPixel + c.y, s.z + c.z); }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        /// <summary>
        /// Always points along world forward; Unity's ray follows the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(s), Vector3.forward);
    }
    public struct Ray
    {
        public Vector3 origin, direction;
        /// <summary>
        /// The direction is not normalized as in Unity, so GetPoint distances scale with its
        /// length.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public Material material { get; set; } = new Material();
        /// <summary>
        /// One shared object here; Unity's material getter gives the renderer its own copy.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get; set; } = new Material[0];
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }
    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public int positionCount { get => points.Count; set { while (points.Count < value) points.Add(Vector3.zero); while (points.Count > value) points.RemoveAt(points.Count - 1); } }
        public void SetPosition(int i, Vector3 p) { if (i >= points.Count) positionCount = i + 1; points[i] = p; }
        public Vector3 GetPosition(int i) => points[i];
        public void SetPositions(Vector3[] ps) { positionCount = ps.Length; for (int i = 0; i < ps.Length; i++) points[i] = ps[i]; }
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
    }
    public class TrailRenderer : Renderer { public float time { get; set; } = 1; public void Clear() { } }
    public class MeshFilter : Component { public Mesh mesh { get; set; } }
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public string CurrentState { get; private set; }
        /// <summary>
        /// Uses string.GetHashCode, so ids differ from Unity's and may change between runs.
        /// </summary>
        public static int StringToHash(string name) => name?.GetHashCode() ?? 0;
        public void Play(string stateName) => CurrentState = stateName;
        public void Play(string stateName, int layer) => CurrentState = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => CurrentState = stateName;
        public void Play(int stateHash) => CurrentState = stateHash.ToString();
        public void Play(int stateHash, int layer, float normalizedTime) => CurrentState = stateHash.ToString();
        /// <summary>
        /// Stays set until ResetTrigger; no transition consumes it as in Unity.
        /// </summary>
        public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
        public void ResetTrigger(string name) => parameters.Remove(StringToHash(name));
        public void SetBool(string name, bool v) => parameters[StringToHash(name)] = v;
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out var v) && (bool)v;
        public void SetInteger(string name, int v) => parameters[StringToHash(name)] = v;
        public void SetFloat(string name, float v) => parameters[StringToHash(name)] = v;
        public void SetFloat(int id, float v) => parameters[id] = v;
    }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public class AnimationClip : Object { public float length { get; set; } = 1; public WrapMode wrapMode { get; set; } }
    public class AnimationState { public string name; public float speed = 1; public float time; public float length = 1; public WrapMode wrapMode; }
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying => playingUntil > Time.time;
        float playingUntil;
        public bool Play() { playingUntil = Time.time + (clip?.length ?? 1f); return true; }
        public bool Play(string name) => Play();
        public void Stop() => playingUntil = 0;
        public void Stop(string name) => Stop();
        public bool IsPlaying(string name) => isPlaying;
        /// <summary>
        /// A new state each call, so changes to it are lost. Unity returns the clip's state, or
        /// null if there is none.
        /// </summary>
        public AnimationState this[string name] => new AnimationState { name = name };
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public class AudioSource : Behaviour
    {
        float playingUntil = -1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float time { get; set; }
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public int priority { get; set; } = 128;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool isPlaying => playingUntil >= 0 && (loop || Time.unscaledTime < playingUntil);
        public void Play() { playingUntil = Time.unscaledTime + (clip?.length ?? 0f); Debug.Log($"[Audio] {clip?.name}{(loop ? " (loop)" : "")}"); }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => playingUntil = Time.unscaledTime + delay + (clip?.length ?? 0f);
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() => playingUntil = -1;
        /// <summary>
        /// Pause forgets the position, so UnPause starts over; Unity resumes.
        /// </summary>
        public void Pause() => playingUntil = -1;
        public void UnPause() => Play();
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; public static bool pause { get; set; } }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public float constantMax { get => constant; set => constant = value; }
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
        internal sealed class State { public float duration = 5, simulationSpeed = 1, startDelay; public bool loop = true, playOnAwake = true; public MinMaxGradient startColor = Color.white; public MinMaxCurve startLifetime = 5, startSize = 1, startSpeed = 5; }
        internal readonly State state = new State();
        public struct MainModule
        {
            internal State s;
            public float duration { get => s.duration; set => s.duration = value; }
            public bool loop { get => s.loop; set => s.loop = value; }
            public bool playOnAwake { get => s.playOnAwake; set => s.playOnAwake = value; }
            public float simulationSpeed { get => s.simulationSpeed; set => s.simulationSpeed = value; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public MinMaxCurve startSize { get => s.startSize; set => s.startSize = value; }
            public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
            public MinMaxCurve startDelay { get => s.startDelay; set => s.startDelay = value.constant; }
        }
        public MainModule main => new MainModule { s = state };
        float startedAt = -1;
        public bool isPlaying => startedAt >= 0 && (state.loop || Time.time < startedAt + state.duration);
        public bool isStopped => !isPlaying;
        public float duration => state.duration;
        public void Play() => startedAt = Time.time;
        public void Play(bool withChildren) => Play();
        public void Stop() => startedAt = -1;
        public void Stop(bool withChildren) => Stop();
        /// <summary>
        /// isPlaying stays true; a paused Unity system is not playing.
        /// </summary>
        public void Pause() { }
        public void Clear() { }
        public void Simulate(float t) { }
        public void Emit(int count) { }
    }
    public class ParticleSystemRenderer : Renderer { }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;   // serialized as in Unity, so a list or a prefab can make a trigger
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get; set; }
        /// <summary>The world box the collider covers (its shape's box, scaled by the transform).</summary>
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var c = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
                // A polygon counts as a unit box and a circle is scaled per axis, unlike Unity's
                // real shapes.
                var size = this is BoxCollider2D b ? b.size : this is CircleCollider2D r ? new Vector2(r.radius * 2, r.radius * 2) : Vector2.one;
                return new Bounds(c, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 1));
            }
        }
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
        public bool OverlapPoint(Vector2 p) => bounds.Contains(new Vector3(p.x, p.y, bounds.center.z));
    }
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;   // serialized as in Unity, so a list or a prefab gives its size
        public Vector2 size { get => m_Size; set => m_Size = value; }
    }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public class PolygonCollider2D : Collider2D { }
    public class Collider : Component { public bool enabled { get; set; } = true; public bool isTrigger { get; set; } }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector2 p) => transform.position = p;
        public void AddForce(Vector2 f) { }
    }
    /// <summary>Trigger messages between 2D colliders whose boxes overlap (OnTriggerEnter2D / Stay2D / Exit2D), once a frame.</summary>
    internal static class Triggers2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static void Step()
        {
            var all = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // No Rigidbody2D is needed here; Unity needs one on either collider.
                    if (!a.enabled || !b.enabled || !(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (!Overlap(a.bounds, b.bounds)) continue;
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(pair);
                    Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                }
            foreach (var gone in touching)
                if (!now.Contains(gone) && gone.Item1 && gone.Item2) Send(gone, "OnTriggerExit2D");
            touching = now;
        }
        static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        static void Send((Collider2D a, Collider2D b) p, string message)
        {
            foreach (var c in p.a.gameObject.GetComponents<MonoBehaviour>()) if (c.isActiveAndEnabled && p.b) Runtime.CallMessage(c, message, p.b);
            foreach (var c in p.b.gameObject.GetComponents<MonoBehaviour>()) if (c.isActiveAndEnabled && p.a) Runtime.CallMessage(c, message, p.a);
        }
    }

    public class Collision2D { public Collider2D collider; public GameObject gameObject => collider?.gameObject; public Transform transform => collider?.transform; }
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, -1);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Tests only the origin point. Direction, distance and layerMask are ignored.
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled && c.OverlapPoint(origin)) return new RaycastHit2D { collider = c, point = origin };
            return default;
        }
        public static Collider2D OverlapPoint(Vector2 p) { foreach (var c in Object.FindObjectsOfType<Collider2D>()) if (c.enabled && c.OverlapPoint(p)) return c; return null; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inT, float outT) { this.time = time; this.value = value; inTangent = inT; outTangent = outT; }
    }
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length => keys.Length;
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, t));
            return keys[keys.Length - 1].value;
        }
        public int AddKey(float time, float value) { var l = new List<Keyframe>(keys) { new Keyframe(time, value) }; l.Sort((a, b) => a.time.CompareTo(b.time)); keys = l.ToArray(); return l.FindIndex(k => k.time == time); }
    }
    [Serializable] public class Gradient { public Color Evaluate(float t) => Color.white; }

    /// <summary>The Android Java bridge: there is no Java here; calls return defaults.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string method, params object[] args) { }
        public T Call<T>(string method, params object[] args) => default;
        public T Get<T>(string field) => default;
        public T GetStatic<T>(string field) => default;
        public T CallStatic<T>(string method, params object[] args) => default;
        public void CallStatic(string method, params object[] args) { }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool Button(Rect r, string text) => false;
        public static void Label(Rect r, string text) { }
    }
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawWireCube(Vector3 c, Vector3 s) { }
        public static void DrawSphere(Vector3 c, float r) { }
    }
    public static class Handheld { public static void Vibrate() { } }
}
