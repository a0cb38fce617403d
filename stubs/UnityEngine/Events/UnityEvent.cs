// Stand-in for UnityEngine.Events: UnityEvent and UnityAction (listeners added in code; no inspector listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public delegate void UnityAction<T0, T1, T2>(T0 a, T1 b, T2 c);

    public abstract class UnityEventBase : IPersistentEvent
    {
        public List<PersistentCall> PersistentCalls { get; } = new List<PersistentCall>();
        public int GetPersistentEventCount() => PersistentCalls.Count;
        protected void InvokePersistent() { foreach (var c in PersistentCalls.ToArray()) c.Invoke(); }
        public abstract void RemoveAllListeners();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveListener(UnityAction a) => listeners.Remove(a);
        public override void RemoveAllListeners() => listeners.Clear();
        public int ListenerCount => listeners.Count;
        public void Invoke() { InvokePersistent(); foreach (var l in listeners.ToArray()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void RemoveListener(UnityAction<T0> a) => listeners.Remove(a);
        public override void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 v) { InvokePersistent(); foreach (var l in listeners.ToArray()) l(v); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> a) => listeners.Add(a);
        public void RemoveListener(UnityAction<T0, T1> a) => listeners.Remove(a);
        public override void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 a, T1 b) { InvokePersistent(); foreach (var l in listeners.ToArray()) l(a, b); }
    }
}
