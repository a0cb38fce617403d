// Stand-in for ootii Message Dispatcher (com.ootii.Messages): listeners per message type, optionally bound
// to an owner object; a message sent to a recipient reaches the listeners whose owner is that recipient.
// A delay of 0 (EnumMessageDelay.IMMEDIATE) delivers at once; a delay > 0 delivers on the first frame
// (UnityEngine.EngineLoop.OnUpdate) at which that much game time (Time.time) has passed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages
{
    public delegate void MessageHandler(IMessage rMessage);

    /// <summary>What a message carries to its handlers.</summary>
    public interface IMessage
    {
        string Type { get; }
        object Sender { get; }
        object Recipient { get; }
        object Data { get; }
        float Delay { get; }
    }

    /// <summary>Delay values for SendMessage.</summary>
    public static class EnumMessageDelay
    {
        public const float IMMEDIATE = 0f;
    }

    public static class MessageDispatcher
    {
        private sealed class Message : IMessage
        {
            public string Type { get; set; }
            public object Sender { get; set; }
            public object Recipient { get; set; }
            public object Data { get; set; }
            public float Delay { get; set; }
        }

        private sealed class Listener
        {
            public UnityEngine.Object Owner;
            public bool HasOwner;
            public MessageHandler Handler;
        }

        private static readonly Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();
        private static readonly List<(float due, Message message)> delayed = new List<(float, Message)>();
        private static bool hooked;

        /// <summary>Registers a handler for messages of this type sent to the owner (or sent to no one).</summary>
        public static void AddListener(UnityEngine.Object rOwner, string rMessageType, MessageHandler rHandler)
        {
            if (rMessageType == null || rHandler == null) return;
            if (!listeners.TryGetValue(rMessageType, out var list))
                listeners[rMessageType] = list = new List<Listener>();
            foreach (var l in list)
                if (ReferenceEquals(l.Owner, rOwner) && l.Handler == rHandler) return;
            list.Add(new Listener { Owner = rOwner, HasOwner = !ReferenceEquals(rOwner, null), Handler = rHandler });
        }

        public static void RemoveListener(UnityEngine.Object rOwner, string rMessageType, MessageHandler rHandler)
        {
            if (rMessageType == null || !listeners.TryGetValue(rMessageType, out var list)) return;
            list.RemoveAll(l => ReferenceEquals(l.Owner, rOwner) && l.Handler == rHandler);
        }

        public static void SendMessage(object rSender, object rRecipient, string rType, object rData, float rDelay)
        {
            var message = new Message { Sender = rSender, Recipient = rRecipient, Type = rType, Data = rData, Delay = rDelay };
            if (rDelay > 0f)
            {
                if (!hooked)
                {
                    EngineLoop.OnUpdate += DeliverDue;
                    hooked = true;
                }
                delayed.Add((Time.time + rDelay, message));
                return;
            }
            Deliver(message);
        }

        private static void DeliverDue()
        {
            if (delayed.Count == 0) return;
            var due = new List<Message>();
            for (int i = 0; i < delayed.Count; i++)
            {
                if (delayed[i].due <= Time.time)
                {
                    due.Add(delayed[i].message);
                    delayed.RemoveAt(i--);
                }
            }
            foreach (var message in due) Deliver(message);
        }

        private static void Deliver(Message message)
        {
            if (message.Type == null || !listeners.TryGetValue(message.Type, out var list)) return;
            // Drop listeners whose owner has been destroyed, then call a snapshot so handlers may add or
            // remove listeners while the message is being delivered.
            list.RemoveAll(l => l.HasOwner && l.Owner == null);
            foreach (var l in list.ToArray())
            {
                if (l.HasOwner && l.Owner == null) continue;
                if (!IsAddressedTo(message.Recipient, l)) continue;
                l.Handler(message);
            }
        }

        private static bool IsAddressedTo(object recipient, Listener l)
        {
            if (recipient == null || !l.HasOwner) return true;
            if (ReferenceEquals(recipient, l.Owner)) return true;
            GameObject recipientObject = recipient as GameObject ?? (recipient as Component)?.gameObject;
            GameObject ownerObject = l.Owner as GameObject ?? (l.Owner as Component)?.gameObject;
            if (!ReferenceEquals(recipientObject, null) && ReferenceEquals(recipientObject, ownerObject)) return true;
            if (recipient is string name) return l.Owner.name == name;
            return false;
        }
    }
}

/// <summary>Extension the game calls on a GameObject without importing com.ootii.Messages, so it sits in
/// the global namespace: registers a listener owned by that GameObject.</summary>
public static class MessageDispatcherGameObjectExtensions
{
    public static void AddMessageListener(this GameObject rThis, string rMessageType, com.ootii.Messages.MessageHandler rHandler)
    {
        com.ootii.Messages.MessageDispatcher.AddListener(rThis, rMessageType, rHandler);
    }
}
