// Stand-in for the Unity engine's serialization of components: serialized fields get Unity's defaults (empty strings,
// arrays, lists, [Serializable] objects) and, when a scene or prefab is built, null references get the scene's object
// of that type or a blank placeholder named after the field (DESIGN.md, "Serialized references").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        public static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine" && (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform) || t == typeof(RectTransform))) break;
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (fi.IsInitOnly || fi.GetCustomAttribute<NonSerializedAttribute>() != null || fi.Name.Contains('<')) continue;
                    if (!fi.IsPublic && fi.GetCustomAttribute<SerializeField>() == null) continue;
                    // The field's type is not checked, so public fields of types Unity cannot
                    // serialize, such as dictionaries, are returned too; Unity skips them.
                    list.Add(fi);
                }
            }
            return cache[type] = list.ToArray();
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t)
            && t.GetCustomAttribute<SerializableAttribute>() != null && t.GetConstructor(Type.EmptyTypes) != null && !t.IsGenericTypeDefinition;

        /// <summary>Unity's defaults for a new component: null strings, arrays, lists and [Serializable] objects become empty ones.</summary>
        public static void FillDefaults(object target, int depth = 0)
        {
            if (target == null || depth > 6) return;
            foreach (var f in Fields(target.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(target);
                if (v != null)
                {
                    if (IsSerializableClass(t) && depth < 6) FillDefaults(v, depth + 1);
                    continue;
                }
                try
                {
                    if (t == typeof(string)) f.SetValue(target, "");
                    else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                    else if (IsSerializableClass(t) && !RefersTo(t, target.GetType())) { var o = Activator.CreateInstance(t); FillDefaults(o, depth + 1); f.SetValue(target, o); }
                    else if (typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(target, Activator.CreateInstance(t));
                }
                catch (Exception) { }
            }
        }
        static bool RefersTo(Type t, Type owner) => t == owner;

        /// <summary>Fills each null reference field of a Unity object type on the components under root, as a built scene has them.</summary>
        public static void FillReferences(GameObject root, Func<Type, Object> sceneLookup, int depth = 0)
        {
            foreach (var go in Runtime.Descendants(root, true).ToList())
                foreach (var c in go.components.ToList())
                    FillReferencesOf(c, go, sceneLookup, depth);
        }

        static void FillReferencesOf(object target, GameObject owner, Func<Type, Object> sceneLookup, int depth)
        {
            if (depth > 3) return;
            foreach (var f in Fields(target.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(target);
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (v is Object o && !Object.IsNull(o)) continue;
                    var made = Placeholder(t, f.Name, owner, sceneLookup, depth);
                    if (made != null) f.SetValue(target, made);
                }
                else if (v != null && IsSerializableClass(t) && t.Assembly != typeof(Object).Assembly)
                    FillReferencesOf(v, owner, sceneLookup, depth + 1);
            }
        }

        /// <summary>A blank object of the type: a child GameObject (with the component) for scene types, a bare asset otherwise.</summary>
        public static Object Placeholder(Type t, string fieldName, GameObject owner, Func<Type, Object> sceneLookup, int depth)
        {
            if (t == typeof(GameObject)) return Child(owner, fieldName);
            if (t == typeof(Transform) || t == typeof(RectTransform)) return Child(owner, fieldName).transform;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                var found = IsGameType(t) ? sceneLookup?.Invoke(t) : null;
                if (found != null) return found;
                var dressed = SceneManagement.SceneList.DressedPlaceholder(t, fieldName, owner);
                if (dressed != null) { FillReferences(dressed.gameObject, sceneLookup, depth + 1); return dressed; }
                var child = Child(owner, fieldName);
                var comp = child.AddComponent(t);
                FillReferences(child, sceneLookup, depth + 1);
                return comp;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                var so = (ScriptableObject)Activator.CreateInstance(t, true);
                so.name = fieldName;
                FillDefaults(so);
                FillReferencesOf(so, owner, sceneLookup, depth + 1);
                return so;
            }
            if (t.IsAbstract || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = fieldName;
            return asset;
        }
        static bool IsGameType(Type t) => t.Assembly != typeof(Object).Assembly;
        static GameObject Child(GameObject owner, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
