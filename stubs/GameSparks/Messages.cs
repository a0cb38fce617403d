// Stand-in for GameSparks messages (GameSparks.Api.Messages): server-pushed messages with a static
// Listener per class. The stand-in raises them from the "messages" list of an answer file (see GS.cs).
using System;
using System.Collections.Generic;
using GameSparks.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Api.Messages
{
    public abstract class GSMessage
    {
        internal JObject json = new JObject();

        internal abstract void Raise();

        // Raises one message entry: "@class" ".X" -> class X; ".ScriptMessage" -> ScriptMessage_<extCode>.
        internal static void Deliver(JObject entry)
        {
            string cls = ((string)entry["@class"] ?? "").TrimStart('.');
            string name = cls == "ScriptMessage" ? "ScriptMessage_" + (string)entry["extCode"] : cls;
            Type type = typeof(GSMessage).Assembly.GetType("GameSparks.Api.Messages." + name);
            if (type == null || type.IsAbstract || !typeof(GSMessage).IsAssignableFrom(type))
            {
                Console.WriteLine("[GameSparks] unknown message " + entry.ToString(Formatting.None));
                return;
            }
            Console.WriteLine("[GameSparks] message " + name + " " + entry.ToString(Formatting.None));
            var message = (GSMessage)Activator.CreateInstance(type);
            message.json = entry;
            message.Raise();
        }

        protected GSData Object(string key) => json[key] is JObject o ? new GSData(o) : null;
    }

    public abstract class GSMessage<T> : GSMessage where T : GSMessage<T>
    {
        public static event Action<T> Listener;

        internal override void Raise() => Listener?.Invoke((T)this);
    }

    // Script messages: the payload is the entry's "data" object.
    public abstract class ScriptMessage<T> : GSMessage<T> where T : ScriptMessage<T>
    {
        public GSData Data => Object("data");
    }

    public class ScriptMessage_BattleResult : ScriptMessage<ScriptMessage_BattleResult> { }
    public class ScriptMessage_LevelUp : ScriptMessage<ScriptMessage_LevelUp> { }
    public class ScriptMessage_ArenaChange : ScriptMessage<ScriptMessage_ArenaChange> { }
    public class ScriptMessage_MaintainNotice : ScriptMessage<ScriptMessage_MaintainNotice> { }

    public class ChallengeStartedMessage : GSMessage<ChallengeStartedMessage> { }
    public class ChallengeWonMessage : GSMessage<ChallengeWonMessage> { }
    public class ChallengeLostMessage : GSMessage<ChallengeLostMessage> { }

    public class MatchNotFoundMessage : GSMessage<MatchNotFoundMessage>
    {
        public GSData ScriptData => Object("scriptData");
    }

    public class MatchFoundMessage : GSMessage<MatchFoundMessage>
    {
        public class Participant
        {
            internal JObject json;

            public string Id => (string)json["id"];
            public string DisplayName => (string)json["displayName"];
            public int? PeerId => (int?)json["peerId"];
            public GSData ScriptData => json["scriptData"] is JObject o ? new GSData(o) : null;
        }

        // The entry's "participants" list.
        public IList<Participant> Participants
        {
            get
            {
                var list = new List<Participant>();
                if (json["participants"] is JArray array)
                    foreach (JToken p in array)
                        if (p is JObject o)
                            list.Add(new Participant { json = o });
                return list;
            }
        }
    }
}
