// Stand-in for the game's real-time battle server (not a rebuild): the peer 0 of a GameSparks RT session.
// It keeps what the packets tell it (each player's ready level and tower health, the units by genID with their
// health and last reported position) and answers in the layouts ClientReceive reads:
//   player -> server (PacketType)                       server -> players (OpCodeReceive)
//   1 ready {1 level, 2 tower health}                    14 once all are ready {1 level, 2 100, 3 userId,
//                                                           4 level, 5 200, 6 userId, 7 start time}
//   2 card {1 id, 2 level, 3 health, 4 pos, 5 count,     2 {1 userId, 2 genID, 3 id, 4 level, 5 pos, 6 time, 7 isLinear}
//          6 userId, 7 isLinear}                            (genID: +100 a card or summon; a group's units genID+1..+count)
//   3 attack {1 genID, 2 pos, 3 multiple, 4 userId}       3 {1 userId, 2 genID, 3 pos, 4 multiple, 5 time}
//   4 damage {1 genID, 2 damage, 3 poison, 4 pos, ...}    4 {1 genID, 2 damage, 3 poison, 4 pos, 5 health left}
//   5 summon {1 genID, 2 id, 3 level, 4 pos, 5 health,    5 {1 summoner genID, 2 new genID, 3 id, 4 level, 5 pos, 6 userId}
//            6 userId}
//   8 emote {1 pack, 2 emote}                             8 {1 pack, 2 emote, 3 sender's userId}
//   10 time and positions {1 time, 2 n, genID/pos pairs}  10 to the sender {1 its time, 2 server time}
//   9 the echo of the server's ping                       9 every 5 s {1 server time}
// On connect: 11 {1 userId} for each participant. After a lost connection (the app paused): 11 and 15, the state
// {2 1, 3 100, 4 health, 5 200, 6 health, 7 n, then per unit genID, id, level, health, pos, userId}.
// The opponent is not a program: RTSession.json in the answers folder scripts the session, a list "packets" of
// {"after": seconds from connect, "from": "opponent" (optional), "opCode": n, "data": {"key": value}}. A packet
// from the opponent is handled like the player's own; any other is sent by the server as it is (e.g. 7, the
// battle result {1 score, 2 reward JSON}, or 12, a player's disconnect {1 userId}). Values: whole numbers are
// ints, other numbers doubles, [x, y, z] a Vector3. {"after": t, "lag": s} is a slow network: from t the server's
// packets are held back s seconds, then they all come at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Platforms;
using GameSparks.RT;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameSparks.RT
{
    internal class RTServer
    {
        private class Unit
        {
            public int id, level, health;
            public Vector3 pos;
            public string userId;
        }

        private readonly List<string> players;
        private readonly string own;
        private readonly Action<RTPacket> deliver;
        private readonly Dictionary<string, int> levels = new Dictionary<string, int>();
        private readonly SortedDictionary<int, Unit> units = new SortedDictionary<int, Unit>();
        private int lastGenId = 200;
        private List<RTPacket> held;   // the server's packets while the network lags

        // players: the participants' user ids in peer order (the first one's tower is 100, the second's 200);
        // own: the player's; deliver: hands a packet to the player's client.
        internal RTServer(List<string> players, string own, Action<RTPacket> deliver)
        {
            this.players = players;
            this.own = own;
            this.deliver = deliver;
        }

        private static double Now => (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;

        private void Send(int opCode, RTData data)
        {
            var packet = new RTPacket(opCode, 0, data);
            if (held != null)
                held.Add(packet);
            else
                deliver(packet);
        }

        internal void Connected()
        {
            foreach (string player in players)
                Send(11, new RTData().SetString(1, player));
        }

        // The player's client is back after a lost connection.
        internal void Reconnected()
        {
            Send(11, new RTData().SetString(1, own));
            var data = new RTData().SetInt(2, 1);
            for (int i = 0; i < 2; i++)
                data.SetInt((uint)(3 + i * 2), (i + 1) * 100).SetInt((uint)(4 + i * 2), Health((i + 1) * 100));
            var alive = units.Where(u => u.Key > 200 && u.Value.health > 0).ToList();
            data.SetInt(7, alive.Count);
            uint key = 8;
            foreach (var u in alive)
            {
                data.SetInt(key++, u.Key).SetInt(key++, u.Value.id).SetInt(key++, u.Value.level)
                    .SetInt(key++, u.Value.health).SetVector3(key++, u.Value.pos).SetString(key++, u.Value.userId);
            }
            Send(15, data);
        }

        private int Health(int genId) => units.TryGetValue(genId, out Unit u) ? u.health : 0;

        // A packet a player's client sent to the server.
        internal void Receive(string sender, int opCode, RTData d)
        {
            switch (opCode)
            {
                case 1:
                    levels[sender] = d.GetInt(1) ?? 1;
                    units[(players.IndexOf(sender) + 1) * 100] = new Unit { health = d.GetInt(2) ?? 0, userId = sender };
                    if (players.All(levels.ContainsKey))
                    {
                        Send(14, new RTData().SetInt(1, levels[players[0]]).SetInt(2, 100).SetString(3, players[0])
                            .SetInt(4, levels[players[1]]).SetInt(5, 200).SetString(6, players[1]).SetDouble(7, Now + 500));
                    }
                    break;
                case 2:
                    int genId = lastGenId += 100;
                    int count = d.GetInt(5) ?? 1;
                    for (int i = count > 1 ? 1 : 0; i <= (count > 1 ? count : 0); i++)
                        units[genId + i] = new Unit { id = d.GetInt(1) ?? 0, level = d.GetInt(2) ?? 1, health = d.GetInt(3) ?? 0, pos = d.GetVector3(4) ?? Vector3.zero, userId = d.GetString(6) };
                    Send(2, new RTData().SetString(1, d.GetString(6)).SetInt(2, genId).SetInt(3, d.GetInt(1) ?? 0).SetInt(4, d.GetInt(2) ?? 1)
                        .SetVector3(5, d.GetVector3(4) ?? Vector3.zero).SetDouble(6, Now + 500).SetInt(7, d.GetInt(7) ?? 0));
                    break;
                case 3:
                    Send(3, new RTData().SetString(1, d.GetString(4)).SetInt(2, d.GetInt(1) ?? 0).SetVector3(3, d.GetVector3(2) ?? Vector3.zero)
                        .SetFloat(4, d.GetFloat(3) ?? 1).SetDouble(5, Now));
                    break;
                case 4:
                    if (units.TryGetValue(d.GetInt(1) ?? 0, out Unit hit))
                    {
                        hit.health = Math.Max(0, hit.health - (d.GetInt(2) ?? 0));
                        Send(4, new RTData().SetInt(1, d.GetInt(1) ?? 0).SetInt(2, d.GetInt(2) ?? 0).SetInt(3, d.GetInt(3) ?? 0)
                            .SetVector3(4, d.GetVector3(4) ?? Vector3.zero).SetInt(5, hit.health));
                    }
                    break;
                case 5:
                    int summonId = lastGenId += 100;
                    units[summonId] = new Unit { id = d.GetInt(2) ?? 0, level = d.GetInt(3) ?? 1, health = d.GetInt(5) ?? 0, pos = d.GetVector3(4) ?? Vector3.zero, userId = d.GetString(6) };
                    Send(5, new RTData().SetInt(1, d.GetInt(1) ?? 0).SetInt(2, summonId).SetInt(3, d.GetInt(2) ?? 0).SetInt(4, d.GetInt(3) ?? 1)
                        .SetVector3(5, d.GetVector3(4) ?? Vector3.zero).SetString(6, d.GetString(6)));
                    break;
                case 8:
                    Send(8, new RTData().SetInt(1, d.GetInt(1) ?? 0).SetInt(2, d.GetInt(2) ?? 0).SetString(3, sender));
                    break;
                case 10:
                    for (uint key = 3; d.GetInt(key) != null; key += 2)
                    {
                        if (units.TryGetValue(d.GetInt(key).Value, out Unit moved) && d.GetVector3(key + 1) != null)
                            moved.pos = d.GetVector3(key + 1).Value;
                    }
                    if (sender == own)
                        Send(10, new RTData().SetDouble(1, d.GetDouble(1) ?? 0).SetDouble(2, Now));
                    break;
            }
        }

        // The session's own course: the scripted packets of RTSession.json and the ping every 5 s.
        internal IEnumerator Run(Func<bool> live)
        {
            var script = new Queue<JObject>(ReadScript());
            float elapsed = 0, nextPing = 5;
            while (live())
            {
                float? entryAt = script.Count > 0 ? (float?)script.Peek()["after"] ?? 0 : (float?)null;
                float next = Math.Min(entryAt ?? nextPing, nextPing);
                if (next > elapsed)
                {
                    yield return new WaitForSeconds(next - elapsed);
                    elapsed = next;
                    if (!live()) yield break;
                }
                if (nextPing <= elapsed)
                {
                    Send(9, new RTData().SetDouble(1, Now));
                    nextPing += 5;
                    continue;
                }
                var entry = script.Dequeue();
                if (entry["lag"] != null)
                {
                    held = new List<RTPacket>();
                    yield return new WaitForSeconds((float)entry["lag"]);
                    elapsed += (float)entry["lag"];
                    var late = held;
                    held = null;
                    late.ForEach(deliver);
                    continue;
                }
                var data = ToData(entry["data"] as JObject);
                if ((string)entry["from"] == "opponent")
                    Receive(players.FirstOrDefault(p => p != own), (int)entry["opCode"], data);
                else
                    Send((int)entry["opCode"], data);
            }
        }

        private static IEnumerable<JObject> ReadScript()
        {
            string path = Path.Combine(AnswerPlatform.AnswersFolder, "RTSession.json");
            if (!File.Exists(path))
                return Enumerable.Empty<JObject>();
            return (JObject.Parse(File.ReadAllText(path))["packets"] as JArray ?? new JArray()).OfType<JObject>()
                .OrderBy(p => (float?)p["after"] ?? 0).ToList();
        }

        private static RTData ToData(JObject json)
        {
            var data = new RTData();
            foreach (var pair in json ?? new JObject())
            {
                uint key = uint.Parse(pair.Key);
                switch (pair.Value)
                {
                    case JArray v: data.SetVector3(key, new Vector3((float)v[0], (float)v[1], (float)v[2])); break;
                    case JValue v when v.Type == JTokenType.Integer: data.SetInt(key, (int)v); break;
                    case JValue v when v.Type == JTokenType.Float: data.SetDouble(key, (double)v); break;
                    default: data.SetString(key, (string)pair.Value); break;
                }
            }
            return data;
        }
    }
}
