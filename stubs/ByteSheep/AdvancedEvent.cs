// Stand-in for ByteSheep.Events AdvancedEvent (an inspector-wired event like UnityEvent): a plain list
// of listeners that Invoke calls in order, after the calls wired in the inspector (the scene list's "calls").
using System;
using System.Collections.Generic;

namespace ByteSheep.Events
{
    [Serializable]
    public class AdvancedEvent : UnityEngine.Events.IPersistentEvent
    {
        private readonly List<Action> listeners = new List<Action>();
        public List<UnityEngine.Events.PersistentCall> PersistentCalls { get; } = new List<UnityEngine.Events.PersistentCall>();

        public void AddListener(Action call)
        {
            if (call != null) listeners.Add(call);
        }

        public void RemoveListener(Action call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (var call in PersistentCalls.ToArray()) call.Invoke();
            foreach (var call in listeners.ToArray()) call();
        }
    }
}
