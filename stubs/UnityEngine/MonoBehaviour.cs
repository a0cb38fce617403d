// Stand-in for the Unity engine's MonoBehaviour: lifecycle messages (called by Runtime), coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Reproduces the engine's coroutine and Invoke bookkeeping: StartCoroutine runs a routine at
    /// once up to its first yield, and each Coroutine keeps a stack of nested enumerators plus what
    /// it waits on, so that Runtime can step it again later.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// No case in Coroutine.Step handles this type, so yielding it waits one frame, not until after
    /// FixedUpdate as in Unity.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Jumps from 0 to 1 when Finish runs, without Unity's intermediate values.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; completed?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly MonoBehaviour owner;
        internal object waitingOn;
        internal float resumeAt;
        internal bool realtime;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        /// <summary>Runs the routine until it waits; returns false when finished.</summary>
        internal bool Step(bool endOfFrame)
        {
            if (done) return false;
            if (!Ready(endOfFrame)) return true;
            waitingOn = null;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return false; }
                if (!more) { stack.Pop(); continue; }
                var y = top.Current;
                switch (y)
                {
                    case null: waitingOn = NextFrame; yieldFrame = Time.frameCount; return true;
                    case WaitForSeconds w: waitingOn = w; resumeAt = Time.time + w.seconds; return true;
                    case Coroutine c: waitingOn = c; return true;
                    case AsyncOperation a: waitingOn = a; return true;
                    case WaitForEndOfFrame e: waitingOn = e; return true;
                    case IEnumerator inner: stack.Push(inner); continue;
                    default: waitingOn = NextFrame; yieldFrame = Time.frameCount; return true;
                }
            }
            done = true;
            return false;
        }
        static readonly object NextFrame = new object();
        int yieldFrame;
        bool Ready(bool endOfFrame)
        {
            switch (waitingOn)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= resumeAt;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                case WaitForEndOfFrame _: return endOfFrame;
                default: return Time.frameCount > yieldFrame;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Runtime.Invocation> invokes = new List<Runtime.Invocation>();
        internal bool awoken, started, onEnableState;
        internal Runtime.Messages messages;
        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            var c = new Coroutine(this, routine);
            if (!isActiveAndEnabled && awoken) { Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!"); c.done = true; return c; }
            if (c.Step(false)) coroutines.Add(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine(Runtime.CallMessage(this, methodName, value) as IEnumerator);
        public void StopCoroutine(Coroutine routine) { if (routine == null) return; routine.done = true; coroutines.Remove(routine); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.Where(c => c.stack.Contains(routine)).ToList()) StopCoroutine(c); }
        /// <summary>
        /// Empty body: stops nothing, where Unity stops coroutines started with this method name.
        /// </summary>
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }

        public void Invoke(string methodName, float time) => invokes.Add(new Runtime.Invocation { method = methodName, at = Time.time + time, repeat = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add(new Runtime.Invocation { method = methodName, at = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking() => invokes.Count > 0;
        public bool IsInvoking(string methodName) => invokes.Any(i => i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
