// Stand-in for MEC (More Effective Coroutines): Timing runs IEnumerator<float> coroutines on the engine frame loop.
// A coroutine yields the LocalTime at which it wants to resume (WaitForSeconds returns LocalTime + seconds; any value
// at or before LocalTime, e.g. WaitForOneFrame or 0, means the next frame). Tags, layers, kills, delayed / periodic /
// continuous calls and CancelWith work for real on the engine clock (Time.time; RealtimeUpdate uses Time.unscaledTime).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    /// <summary>Which clock a coroutine runs on. Both step once per frame on EngineLoop.OnUpdate.</summary>
    public enum Segment
    {
        Update,
        RealtimeUpdate,
    }

    /// <summary>Names one coroutine started by Timing. A handle compares equal to null when it does not
    /// refer to a coroutine that is still running (never started, finished or killed).</summary>
    public struct CoroutineHandle : IEquatable<CoroutineHandle>
    {
        readonly int id;
        internal CoroutineHandle(int id) { this.id = id; }
        internal int Id => id;

        /// <summary>True while the coroutine has neither finished nor been killed.</summary>
        public bool IsRunning => Timing.IsRunning(id);

        public bool Equals(CoroutineHandle other) => this == other;
        public override bool Equals(object obj) => obj is CoroutineHandle h ? this == h : obj == null && !IsRunning;
        public override int GetHashCode() => IsRunning ? id : 0;

        // Nullable operands so that `handle == null` compiles (and `x?.handle != null`); null means "no running coroutine".
        public static bool operator ==(CoroutineHandle? a, CoroutineHandle? b)
        {
            int ia = a.HasValue && a.Value.IsRunning ? a.Value.id : 0;
            int ib = b.HasValue && b.Value.IsRunning ? b.Value.id : 0;
            return ia == ib;
        }
        public static bool operator !=(CoroutineHandle? a, CoroutineHandle? b) => !(a == b);
    }

    public static class Timing
    {
        sealed class Routine
        {
            public int Id;
            public IEnumerator<float> Body;
            public Segment Segment;
            public string Tag;
            public int? Layer;
            public float ResumeAt = float.NegativeInfinity;
            public Func<bool> WaitCondition;
            public int LastFrame = -1;
            public bool Done;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<int, Routine> byId = new Dictionary<int, Routine>();
        static int nextId;
        static Routine current;

        static Timing()
        {
            EngineLoop.OnUpdate += OnUpdate;
        }

        /// <summary>The clock of the segment now running (Update: Time.time; RealtimeUpdate: Time.unscaledTime).</summary>
        public static float LocalTime => ClockOf(current?.Segment ?? Segment.Update);

        /// <summary>The frame step of the segment now running.</summary>
        public static float DeltaTime => (current?.Segment ?? Segment.Update) == Segment.RealtimeUpdate ? Time.unscaledDeltaTime : Time.deltaTime;

        static float ClockOf(Segment segment) => segment == Segment.RealtimeUpdate ? Time.unscaledTime : Time.time;

        /// <summary>Yield this to resume on the next frame.</summary>
        public const float WaitForOneFrame = float.NegativeInfinity;

        /// <summary>Yield the result to resume once <paramref name="waitTime"/> seconds of the segment's clock have passed.</summary>
        public static float WaitForSeconds(float waitTime)
        {
            if (float.IsNaN(waitTime)) waitTime = 0f;
            return LocalTime + waitTime;
        }

        /// <summary>Yield the result to resume on the first frame (after this one) at which the condition is true.</summary>
        public static float WaitUntilTrue(Func<bool> evaluatorFunc)
        {
            if (current == null)
            {
                Debug.LogError("Timing.WaitUntilTrue can only be yielded from inside a coroutine run by Timing.");
                return WaitForOneFrame;
            }
            current.WaitCondition = evaluatorFunc;
            return float.NaN;
        }

        // ----- starting -----

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine) => Start(coroutine, Segment.Update, null, null);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, Segment segment) => Start(coroutine, segment, null, null);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag) => Start(coroutine, Segment.Update, null, tag);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, int layer, string tag) => Start(coroutine, Segment.Update, layer, tag);

        static CoroutineHandle Start(IEnumerator<float> body, Segment segment, int? layer, string tag)
        {
            if (body == null) return default;
            var r = new Routine { Id = ++nextId, Body = body, Segment = segment, Layer = layer, Tag = tag };
            routines.Add(r);
            byId[r.Id] = r;
            // As in MEC, the first step runs at once; the next one on a later frame.
            Run(r);
            return new CoroutineHandle(r.Id);
        }

        internal static bool IsRunning(int id) => id != 0 && byId.ContainsKey(id);

        // ----- killing -----

        /// <summary>Kills every coroutine; returns how many were running.</summary>
        public static int KillCoroutines()
        {
            int n = byId.Count;
            foreach (var r in routines) Finish(r);
            return n;
        }

        public static int KillCoroutines(CoroutineHandle handle)
        {
            if (!byId.TryGetValue(handle.Id, out var r)) return 0;
            Finish(r);
            return 1;
        }

        public static int KillCoroutines(string tag)
        {
            if (tag == null) return 0;
            int n = 0;
            foreach (var r in routines)
                if (!r.Done && r.Tag == tag) { Finish(r); n++; }
            return n;
        }

        // ----- helpers that wrap a call in a coroutine -----

        public static CoroutineHandle CallDelayed(float delay, Action action) =>
            action == null ? default : RunCoroutine(DelayedCall(delay, action, null));

        /// <summary>Calls the action after the delay unless the GameObject has been destroyed by then.</summary>
        public static CoroutineHandle CallDelayed(float delay, Action action, GameObject gameObject) =>
            action == null ? default : Start(DelayedCall(delay, action, gameObject), Segment.Update, LayerOf(gameObject), null);

        /// <summary>Calls the action once every period seconds (the first time after one period) for timeframe seconds.</summary>
        public static CoroutineHandle CallPeriodically(float timeframe, float period, Action action) =>
            CallPeriodically(timeframe, period, action, (Action)null);

        public static CoroutineHandle CallPeriodically(float timeframe, float period, Action action, Action onDone) =>
            action == null ? default : RunCoroutine(Periodic(timeframe, period, action, onDone, null));

        public static CoroutineHandle CallPeriodically(float timeframe, float period, Action action, GameObject gameObject, Action onDone = null) =>
            action == null ? default : Start(Periodic(timeframe, period, action, onDone, gameObject), Segment.Update, LayerOf(gameObject), null);

        public static CoroutineHandle CallPeriodically<T>(T reference, float timeframe, float period, Action<T> action, Segment segment, GameObject gameObject, Action<T> onDone = null) =>
            action == null ? default : Start(Periodic(timeframe, period, () => action(reference), onDone == null ? null : (Action)(() => onDone(reference)), gameObject),
                segment, LayerOf(gameObject), null);

        /// <summary>Calls the action every frame (from the next frame) for timeframe seconds.</summary>
        public static CoroutineHandle CallContinuously(float timeframe, Action action) =>
            action == null ? default : RunCoroutine(Periodic(timeframe, 0f, action, null, null));

        public static CoroutineHandle CallContinuously<T>(T reference, float timeframe, Action<T> action) =>
            action == null ? default : RunCoroutine(Periodic(timeframe, 0f, () => action(reference), null, null));

        public static CoroutineHandle CallContinuously<T>(T reference, float timeframe, Action<T> action, GameObject gameObject, Action<T> onDone = null) =>
            action == null ? default : Start(Periodic(timeframe, 0f, () => action(reference), onDone == null ? null : (Action)(() => onDone(reference)), gameObject),
                Segment.Update, LayerOf(gameObject), null);

        static int? LayerOf(GameObject go) => ReferenceEquals(go, null) ? (int?)null : go.GetInstanceID();

        // A bound GameObject (not a plain null reference) ends the call once it has been destroyed.
        static bool Gone(GameObject go) => !ReferenceEquals(go, null) && go == null;

        static IEnumerator<float> DelayedCall(float delay, Action action, GameObject cancelWith)
        {
            yield return WaitForSeconds(delay);
            if (Gone(cancelWith)) yield break;
            action();
        }

        static IEnumerator<float> Periodic(float timeframe, float period, Action action, Action onDone, GameObject cancelWith)
        {
            float end = LocalTime + timeframe + 1e-4f;
            if (period > 0f)
            {
                float next = LocalTime + period;
                while (next <= end)
                {
                    yield return next;
                    if (Gone(cancelWith)) yield break;
                    action();
                    next += period;
                }
            }
            else
            {
                while (true)
                {
                    yield return WaitForOneFrame;
                    if (LocalTime > end || Gone(cancelWith)) break;
                    action();
                }
                if (Gone(cancelWith)) yield break;
            }
            onDone?.Invoke();
        }

        // ----- the frame loop -----

        static void OnUpdate()
        {
            int frame = Time.frameCount;
            foreach (var r in routines.ToArray())
            {
                if (r.Done || r.LastFrame == frame) continue;
                if (r.WaitCondition != null)
                {
                    bool ready;
                    try { ready = r.WaitCondition(); }
                    catch (Exception e) { Debug.LogException(e); Finish(r); continue; }
                    if (!ready) continue;
                    r.WaitCondition = null;
                }
                else if (ClockOf(r.Segment) < r.ResumeAt) continue;
                Run(r);
            }
            routines.RemoveAll(r => r.Done);
        }

        static void Run(Routine r)
        {
            var previous = current;
            current = r;
            r.LastFrame = Time.frameCount;
            try
            {
                if (!r.Body.MoveNext()) { Finish(r); return; }
                if (r.Done) return; // killed itself while stepping
                float resumeAt = r.Body.Current;
                if (float.IsNaN(resumeAt))
                {
                    if (r.WaitCondition == null) r.ResumeAt = float.NegativeInfinity;
                }
                else
                {
                    r.WaitCondition = null;
                    r.ResumeAt = resumeAt;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(r);
            }
            finally
            {
                current = previous;
            }
        }

        static void Finish(Routine r)
        {
            r.Done = true;
            r.WaitCondition = null;
            byId.Remove(r.Id);
        }
    }

    public static class MECExtensionMethods
    {
        /// <summary>Ends the coroutine (without running further steps) once the GameObject is destroyed or inactive.</summary>
        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
        {
            while (gameObject != null && gameObject.activeInHierarchy && coroutine.MoveNext())
                yield return coroutine.Current;
        }
    }
}
