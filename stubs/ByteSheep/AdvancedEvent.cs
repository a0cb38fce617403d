// Stand-in for ByteSheep.Events AdvancedEvent (an inspector-wired event like UnityEvent): a plain list
// of listeners that Invoke calls in order. AddListener/RemoveListener stand in for the inspector wiring.
using System;
using System.Collections.Generic;

namespace ByteSheep.Events
{
    [Serializable]
    public class AdvancedEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            if (call != null) listeners.Add(call);
        }

        public void RemoveListener(Action call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}
