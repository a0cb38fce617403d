// Stand-in for the Unity engine's object model: Object (with Unity's null rules), Instantiate, Destroy,
// FindObjectOfType, DontDestroyOnLoad, ScriptableObject and the blank asset types (Sprite, AudioClip, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's null rules rest on the destroyed flag, which Runtime sets. Equality, the bool
    /// conversion and the lookups read that flag, so a destroyed object equals null while the
    /// reference stays set. Destroy, Instantiate and the Find calls pass their work to Runtime.
    /// </summary>
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;
        public HideFlags hideFlags { get; set; }

        public virtual string name { get => objectName; set => objectName = value ?? ""; }
        public int GetInstanceID() => instanceId;
        public override string ToString() => $"{name} ({GetType().Name})";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => instanceId;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0) { Runtime.DestroyLater(obj, t); return; }
            Runtime.MarkDestroy(obj);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Runtime.DestroyNow(obj); }
        /// <summary>
        /// allowAssets is ignored; Unity will not destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowAssets) => DestroyImmediate(obj);
        /// <summary>
        /// Called on a child, this marks the child's root; Unity accepts only root objects and
        /// warns for children.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Runtime.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Runtime.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Runtime.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Runtime.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Runtime.Clone(original, parent, false, position, rotation);
        public static Object Instantiate(Object original) => Runtime.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Runtime.Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Runtime.Clone(original, null, false, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Runtime.FindObjects(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Runtime.FindObjects(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Runtime.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Runtime.FindObjects(type, false).ToArray();
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> loaded = new List<ScriptableObject>();
        public ScriptableObject() { lock (loaded) loaded.Add(this); }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            SerializedFields.FillDefaults(so);
            Runtime.CallMessage(so, "Awake");
            Runtime.CallMessage(so, "OnEnable");
            return so;
        }
    }

    // Blank asset types: the game holds references to them; they carry a name and the few values callers read.
    public class Sprite : Object
    {
        public Rect rect { get; set; } = new Rect(0, 0, 100, 100);
        public Texture2D texture { get; set; }
        public Vector4 border { get; set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
        /// <summary>
        /// The pivot is ignored, so bounds stay centred on zero; in Unity the pivot shifts the
        /// bounds.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }
    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D() { }
    }
    public class RenderTexture : Texture { }
    public class AudioClip : Object { public float length { get; set; } = 1f; }
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset { get; set; }
        public Material() { }
        public Material(Material source) { name = source?.name ?? ""; color = source?.color ?? Color.white; }
        /// <summary>
        /// SetFloat stores nothing, only "_Color" is kept by SetColor, and GetColor returns that
        /// one colour for any name; Unity keeps each property separately.
        /// </summary>
        public void SetFloat(string n, float v) { }
        public void SetColor(string n, Color c) { if (n == "_Color") color = c; }
        public Color GetColor(string n) => color;
    }
    /// <summary>
    /// Gives a new shader for any name; Unity returns null when no shader has that name.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public class Font : Object { }
    public class Mesh : Object { }
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }
    public class RuntimeAnimatorController : Object { }
    public class PhysicsMaterial2D : Object { }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] Types;
        public RequireComponent(Type t) { Types = new[] { t }; }
        public RequireComponent(Type t, Type t2) { Types = new[] { t, t2 }; }
    }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Method)] public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class ColorUsageAttribute : Attribute { public ColorUsageAttribute(bool showAlpha) { } public ColorUsageAttribute(bool showAlpha, bool hdr) { } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All)] public class PreserveAttribute : Attribute { }
}
