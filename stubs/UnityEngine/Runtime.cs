// Stand-in for the Unity engine's player loop: the object registry, lifecycle messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy), deferred Destroy, Instantiate (clone with reference remapping),
// the fixed-step clock and the SynchronizationContext that runs `await` continuations inside the frame loop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Runtime holds the registry of GameObjects and each behaviour's lifecycle flags.
    /// EngineLoop.Step moves Time forward and runs one Runtime.Frame. That frame runs, in order:
    /// Start, Update, coroutines and Invoke calls, queued await continuations, LateUpdate and
    /// end-of-frame coroutines. Delayed and marked destroys follow, then a pending scene load.
    /// Suspend and Resume hold back Awake, OnEnable and OnDisable while a tree is built, then
    /// deliver them from the given roots.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Returns the raw deltaTime; Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad => time - Runtime.levelLoadTime;
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Follows the game-driven unscaled time, not the wall clock that Unity reads.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// Equals time; in Unity this is the time of the last fixed step.
        /// </summary>
        public static float fixedTime => time;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float maximumDeltaTime { get; set; } = 0.3333f;
    }

    /// <summary>The frame loop. Hosts and tests drive it with Step / RunFor; packages hook OnUpdate / OnLateUpdate.</summary>
    public static class EngineLoop
    {
        /// <summary>Game time one frame takes (before Time.timeScale).</summary>
        public static float FrameStep = 1f / 30f;
        public static event Action OnUpdate;
        public static event Action OnLateUpdate;
        public static event Action OnFrameEnd;

        public static void Step()
        {
            PaceWithBackgroundWork();
            Runtime.Frame(FrameStep, OnUpdate, OnLateUpdate, OnFrameEnd);
        }

        static readonly System.Diagnostics.Stopwatch realClock = System.Diagnostics.Stopwatch.StartNew();
        static double lastFrameReal;
        /// <summary>Frames run as fast as they can, but while work started with Task.Run is still going a
        /// frame takes its real time, as on the device, so that game time does not outrun that work.</summary>
        static void PaceWithBackgroundWork()
        {
            double due = lastFrameReal + FrameStep;
            while (BackgroundBusy() && realClock.Elapsed.TotalSeconds < due) Thread.Sleep(1);
            lastFrameReal = realClock.Elapsed.TotalSeconds;
        }
        static int idleBusy;
        static int BusyThreads()
        {
            ThreadPool.GetMaxThreads(out int max, out _);
            ThreadPool.GetAvailableThreads(out int available, out _);
            return max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
        }
        /// <summary>Work of the game's own is running: more pool threads busy than when the loop was installed
        /// (a test runner keeps some of its own busy; those that end later lower that count).</summary>
        static bool BackgroundBusy()
        {
            int busy = BusyThreads();
            idleBusy = Math.Min(idleBusy, busy);
            return busy > idleBusy || ThreadPool.PendingWorkItemCount > 0;
        }
        public static void RunFor(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4));
            for (int i = 0; i < frames; i++) Step();
        }
        /// <summary>Runs frames until the condition holds or the game-time limit passes; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition() && Time.unscaledTime < end) Step();
            return condition();
        }
        public static void Install()
        {
            Runtime.InstallContext();
            // The least of a few samples, so pool work that happens to run at install (a timer's callback) is not
            // taken for idle.
            idleBusy = int.MaxValue;
            for (int i = 0; i < 20; i++, Thread.Sleep(1)) idleBusy = Math.Min(idleBusy, Math.Max(0, BusyThreads()));
        }
    }

    public static class Runtime
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(Object obj, float at)> destroyLater = new List<(Object, float)>();
        internal static float levelLoadTime;
        internal static Action pendingLoad;
        static MainContext context;

        public sealed class Invocation { public string method; public float at; public float repeat; }

        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
        }
        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount = 0)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
                if (m != null) return m;
            }
            return null;
        }
        static Messages MessagesOf(Type t)
        {
            if (messageCache.TryGetValue(t, out var m)) return m;
            m = new Messages
            {
                Awake = FindMethod(t, "Awake"), OnEnable = FindMethod(t, "OnEnable"), Start = FindMethod(t, "Start"),
                Update = FindMethod(t, "Update"), LateUpdate = FindMethod(t, "LateUpdate"), FixedUpdate = FindMethod(t, "FixedUpdate"),
                OnDisable = FindMethod(t, "OnDisable"), OnDestroy = FindMethod(t, "OnDestroy"),
            };
            messageCache[t] = m;
            return m;
        }

        static object Invoke(Object target, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator) && args.Length == 0 && IsLifecycle(m.Name)) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
        static bool IsLifecycle(string n) => n == "Start" || n == "Awake" || n == "OnEnable";

        /// <summary>Calls a message by name on an object if it has one (SendMessage, Invoke, ScriptableObject messages).</summary>
        internal static object CallMessage(Object target, string name, object value = null)
        {
            var m = value == null ? FindMethod(target.GetType(), name) ?? FindMethod(target.GetType(), name, 1) : FindMethod(target.GetType(), name, 1);
            if (m == null) return null;
            return Invoke(target, m, m.GetParameters().Length == 1 ? new[] { value } : Array.Empty<object>());
        }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed && !g.isAsset && !InAsset(g)).ToList();
        static bool InAsset(GameObject g) => g.transform.root.gameObject.isAsset;
        /// <summary>Destroys every object, kept ones and assets too (a new start in the same process).</summary>
        public static void Clear()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            toDestroy.Clear(); destroyLater.Clear(); pendingLoad = null;
        }
        public static IEnumerable<GameObject> Roots() => objects.Where(g => !g.destroyed && g.transform.parent == null && !g.isAsset).ToList();
        internal static int RootIndex(GameObject g) => Roots().ToList().IndexOf(g);
        internal static IEnumerable<GameObject> Descendants(GameObject go, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy && !InAsset(go))) yield break;
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var d in Descendants(c.gameObject, includeInactive)) yield return d;
        }
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var g in AllObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type == typeof(GameObject)) { yield return g; continue; }
                foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        static int suspended;
        /// <summary>While suspended (building a scene or a clone), lifecycle messages wait.</summary>
        internal static void Suspend() => suspended++;
        internal static void Resume(IEnumerable<GameObject> roots) { suspended--; if (suspended == 0) foreach (var r in roots) Refresh(r); }

        /// <summary>Brings each behaviour under go to the state its activity asks for: Awake, OnEnable, OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            if (suspended > 0 || go.destroyed || InAsset(go)) return;
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                mb.messages ??= MessagesOf(mb.GetType());
                if (active && !mb.awoken) { mb.awoken = true; Invoke(mb, mb.messages.Awake); }
                if (go.destroyed || mb.destroyed) return;
                bool want = active && mb.enabled;
                if (want && !mb.onEnableState) { mb.onEnableState = true; Invoke(mb, mb.messages.OnEnable); }
                else if (!want && mb.onEnableState)
                {
                    mb.onEnableState = false; Invoke(mb, mb.messages.OnDisable);
                    if (!go.activeInHierarchy) mb.StopAllCoroutines();
                }
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void MarkDestroy(Object obj) { if (!toDestroy.Contains(obj)) toDestroy.Add(obj); }
        internal static void DestroyLater(Object obj, float t) => destroyLater.Add((obj, Time.time + t));
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    // as in Unity, the whole hierarchy is disabled (OnDisable) before any of it goes
                    if (go.activeSelfFlag && go.activeInHierarchy) { go.activeSelfFlag = false; Refresh(go); go.activeSelfFlag = true; }
                    foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                    foreach (var c in go.components.ToList())
                    {
                        if (c is MonoBehaviour mb && mb.awoken) { mb.StopAllCoroutines(); mb.CancelInvoke(); Invoke(mb, mb.messages?.OnDestroy); }
                        c.destroyed = true;
                    }
                    go.transform.parent?.children.Remove(go.transform);
                    go.destroyed = true;
                    objects.Remove(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component comp:
                    if (comp is MonoBehaviour b)
                    {
                        if (b.onEnableState) { b.onEnableState = false; Invoke(b, b.messages?.OnDisable); }
                        b.StopAllCoroutines(); b.CancelInvoke();
                        if (b.awoken) Invoke(b, b.messages?.OnDestroy);
                    }
                    comp.destroyed = true;
                    comp.gameObject?.components.Remove(comp);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(b => !b.destroyed && b.enabled && b.awoken).ToList();

        /// <summary>
        /// FixedUpdate is looked up in each behaviour's message table, but no step here calls it,
        /// whereas Unity runs it on the fixed time step; deltaTime is always the frame step scaled,
        /// with no maximumDeltaTime cap.
        /// </summary>
        internal static void Frame(float step, Action onUpdate, Action onLate, Action onEnd)
        {
            InstallContext();
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += step;
            Time.frameCount++;

            foreach (var b in LiveBehaviours().Where(b => !b.started && !b.destroyed)) { b.started = true; Invoke(b, b.messages.Start); }
            Triggers2D.Step();
            foreach (var b in LiveBehaviours()) if (b.isActiveAndEnabled && b.started) Invoke(b, b.messages.Update);
            Safe(onUpdate);
            foreach (var b in objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed) continue;
                foreach (var c in b.coroutines.ToList()) if (!c.Step(false)) b.coroutines.Remove(c);
                foreach (var inv in b.invokes.ToList())
                {
                    if (b.destroyed || Time.time < inv.at || !b.invokes.Contains(inv)) continue;
                    if (inv.repeat > 0) inv.at += Math.Max(inv.repeat, 1e-4f); else b.invokes.Remove(inv);
                    CallMessage(b, inv.method);
                }
            }
            context.Drain();
            foreach (var b in LiveBehaviours()) if (b.isActiveAndEnabled && b.started) Invoke(b, b.messages.LateUpdate);
            Safe(onLate);
            foreach (var b in objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                foreach (var c in b.coroutines.ToList()) if (c.waitingOn is WaitForEndOfFrame && !c.Step(true)) b.coroutines.Remove(c);
            Safe(onEnd);
            foreach (var d in destroyLater.Where(d => Time.time >= d.at).ToList()) { destroyLater.Remove(d); MarkDestroy(d.obj); }
            while (toDestroy.Count > 0) { var o = toDestroy[0]; toDestroy.RemoveAt(0); DestroyNow(o); }
            if (pendingLoad != null) { var load = pendingLoad; pendingLoad = null; load(); levelLoadTime = Time.time; }
        }
        static void Safe(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList())
                try { h(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void InstallContext()
        {
            if (context == null) context = new MainContext();
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
        }

        sealed class MainContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;
            public void Drain()
            {
                int n = queue.Count;
                while (n-- > 0 && queue.TryDequeue(out var w))
                    try { w.Item1(w.Item2); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Instantiate: a deep copy of a GameObject tree (or a component's tree, or a ScriptableObject),
        /// with references inside the tree pointed at the copies, as Unity does.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)CloneMember(so);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Suspend();
            var clone = CopyTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList()) if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            clone.transform.SetParent(parent, false);
            if (position.HasValue) clone.transform.position = position.Value;
            else if (worldStays && parent != null) clone.transform.position = srcGo.transform.position;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            Resume(new[] { clone });
            return original is GameObject ? clone : map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go; map[src.transform] = go.transform;
            var t = go.transform; var st = src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            t.sizeDelta = st.sizeDelta; t.anchorMin = st.anchorMin; t.anchorMax = st.anchorMax; t.pivot = st.pivot;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)CloneMember(c);
                copy.Attach(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in st.children.ToList())
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(t, false);
            }
            return go;
        }
        /// <summary>A copy as Unity's Instantiate makes it: a fresh object (field initializers run) with the
        /// serialized fields copied; runtime-only fields keep their initial values.</summary>
        static Object CloneMember(Object o)
        {
            var copy = (Object)Activator.CreateInstance(o.GetType(), true);
            copy.name = o.name;
            if (o is Behaviour b) typeof(Behaviour).GetField("enabledFlag", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, b.enabled);
            foreach (var f in SerializedFields.Fields(copy.GetType())) f.SetValue(copy, CopyValue(f.GetValue(o), 0));
            return copy;
        }
        /// <summary>
        /// Arrays, lists and [Serializable] objects are copied only down to depth four, and values
        /// below that are shared with the original; Unity copies serialized data down to its own
        /// depth limit of ten.
        /// </summary>
        static object CopyValue(object v, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object _: return v;
                case string _: return v;
                case Events.IPersistentEvent e:
                    // the copy keeps the inspector's calls (Remap points them at the copy) but none added in code
                    var fresh = (Events.IPersistentEvent)Activator.CreateInstance(v.GetType());
                    fresh.PersistentCalls.AddRange(e.PersistentCalls.Select(c => new Events.PersistentCall { Target = c.Target, Component = c.Component, Method = c.Method, Argument = c.Argument, ObjectArgument = c.ObjectArgument }));
                    return fresh;
                case Array a:
                    var arr = (Array)a.Clone();
                    if (depth < 4) for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(arr.GetValue(i), depth + 1), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(depth < 4 ? CopyValue(x, depth + 1) : x);
                    return nl;
            }
            var t = v.GetType();
            if (t.IsValueType || depth >= 4 || t.GetCustomAttribute<SerializableAttribute>() == null || t.GetConstructor(Type.EmptyTypes) == null) return v;
            var c = Activator.CreateInstance(t);
            foreach (var f in SerializedFields.Fields(t)) f.SetValue(c, CopyValue(f.GetValue(v), depth + 1));
            return c;
        }
        /// <summary>
        /// Only references held directly in a serialized field, an array, a generic list or a
        /// persistent call are pointed at the copies. References inside nested serializable objects
        /// still point at the originals, where Unity would remap them too.
        /// </summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields.Fields(c.GetType()))
            {
                var v = f.GetValue(c);
                if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
                else if (v is Events.IPersistentEvent ev)
                {
                    foreach (var call in ev.PersistentCalls)
                    {
                        if (call.Target != null && map.TryGetValue(call.Target, out var mt)) call.Target = (GameObject)mt;
                        if (call.ObjectArgument != null && map.TryGetValue(call.ObjectArgument, out var ma)) call.ObjectArgument = (GameObject)ma;
                    }
                }
                else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                {
                    for (int i = 0; i < arr.Length; i++) if (arr.GetValue(i) is Object e && map.TryGetValue(e, out var me)) arr.SetValue(me, i);
                }
                else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                {
                    for (int i = 0; i < list.Count; i++) if (list[i] is Object e && map.TryGetValue(e, out var me)) list[i] = me;
                }
            }
        }
    }
}
