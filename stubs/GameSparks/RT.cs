// Stand-in for GameSparks real-time (GameSparks.RT: GameSparksRT, RTData, RTPacket; and the
// GameSparksRTUnity component). No socket: each packet the player sends is printed and handed on the
// next frame to the battle server stand-in (RTServer.cs), whose packets reach the OnPacket listener a
// frame later, printed, while the session is connected.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameSparks.Api.Messages;
using GameSparks.Core;
using GameSparks.Platforms;
using GameSparks.RT;
using UnityEngine;

namespace GameSparks.RT
{
    public static class GameSparksRT
    {
        public enum DeliveryIntent
        {
            RELIABLE,
            UNRELIABLE_SEQUENCED
        }
    }

    // Packet payload: values under uint keys.
    public class RTData
    {
        private readonly SortedDictionary<uint, object> values = new SortedDictionary<uint, object>();

        public RTData SetInt(uint key, int value) { values[key] = value; return this; }
        public RTData SetFloat(uint key, float value) { values[key] = value; return this; }
        public RTData SetDouble(uint key, double value) { values[key] = value; return this; }
        public RTData SetString(uint key, string value) { values[key] = value; return this; }
        public RTData SetVector3(uint key, Vector3 value) { values[key] = value; return this; }

        public int? GetInt(uint key) => Number(key, v => Convert.ToInt32(v, CultureInfo.InvariantCulture));
        public float? GetFloat(uint key) => Number(key, v => Convert.ToSingle(v, CultureInfo.InvariantCulture));
        public double? GetDouble(uint key) => Number(key, v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
        public string GetString(uint key) => values.TryGetValue(key, out object v) ? v as string : null;
        public Vector3? GetVector3(uint key) => values.TryGetValue(key, out object v) && v is Vector3 vector ? vector : (Vector3?)null;

        private T? Number<T>(uint key, Func<object, T> convert) where T : struct
        {
            if (values.TryGetValue(key, out object v) && (v is int || v is float || v is double))
                return convert(v);
            return null;
        }

        internal RTData Copy()
        {
            var copy = new RTData();
            foreach (var pair in values)
                copy.values[pair.Key] = pair.Value;
            return copy;
        }

        public override string ToString()
        {
            return "{" + string.Join(",", values.Select(p => p.Key + ":" + Format(p.Value))) + "}";
        }

        private static string Format(object value)
        {
            switch (value)
            {
                case string s: return "\"" + s + "\"";
                case Vector3 v: return "(" + Format(v.x) + "," + Format(v.y) + "," + Format(v.z) + ")";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value == null ? "null" : value.ToString();
            }
        }
    }

    public class RTPacket
    {
        internal RTPacket(int opCode, int sender, RTData data)
        {
            OpCode = opCode;
            Sender = sender;
            Data = data;
        }

        public int OpCode { get; }
        public int Sender { get; }
        public RTData Data { get; }
    }
}

public class GameSparksRTUnity : MonoBehaviour
{
    private static GameSparksRTUnity instance;

    private Action<int> onPlayerConnect;
    private Action<bool> onReady;
    private Action<RTPacket> onPacket;
    private List<int> otherPeers = new List<int>();
    private List<string> players = new List<string>();
    private int ownPeerId = 1;
    private bool connected;
    private int session;
    private RTServer server;

    // The session component; made (kept across scenes) on first use.
    public static GameSparksRTUnity Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("GameSparksRTUnity");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<GameSparksRTUnity>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
        connected = false;
        session++;
    }

    // Takes the match's participants and the listeners; the own peer is the participant whose id is
    // the authenticated user id.
    public GameSparksRTUnity Configure(MatchFoundMessage message, Action<int> onPlayerConnect, Action<int> onPlayerDisconnect, Action<bool> onReady, Action<RTPacket> onPacket)
    {
        this.onPlayerConnect = onPlayerConnect;
        this.onReady = onReady;
        this.onPacket = onPacket;
        otherPeers.Clear();
        players.Clear();
        ownPeerId = 1;
        bool ownFound = false;
        foreach (var participant in message.Participants.OrderBy(p => p.PeerId))
        {
            if (participant.PeerId == null)
                continue;
            players.Add(participant.Id);
            if (!ownFound && participant.Id == GS.UserId)
            {
                ownPeerId = participant.PeerId.Value;
                ownFound = true;
            }
            else
            {
                otherPeers.Add(participant.PeerId.Value);
            }
        }
        return this;
    }

    // Opens the session with the battle server (RTServer); on the next frame each other participant
    // connects, then the session is ready.
    public void Connect()
    {
        connected = true;
        int current = ++session;
        Console.WriteLine("[GameSparksRT] Connect peer " + ownPeerId);
        server = new RTServer(new List<string>(players), GS.UserId, packet => AnswerPlatform.Post(() =>
        {
            if (session != current || !connected)
                return;
            Console.WriteLine("[GameSparksRT] packet op " + packet.OpCode + " " + packet.Data);
            onPacket?.Invoke(packet);
        }));
        AnswerPlatform.Post(() =>
        {
            if (session != current)
                return;
            foreach (int peer in otherPeers)
                onPlayerConnect?.Invoke(peer);
            onReady?.Invoke(true);
            server.Connected();
        });
        StartCoroutine(server.Run(() => session == current));
    }

    public void Disconnect()
    {
        Console.WriteLine("[GameSparksRT] Disconnect");
        connected = false;
        session++;
        server = null;
    }

    // The app in the background loses the connection; back in front, it connects again.
    void OnApplicationPause(bool pause)
    {
        if (server == null || connected != pause)
            return;
        connected = !pause;
        Console.WriteLine("[GameSparksRT] " + (pause ? "connection lost" : "connected again"));
        if (!pause)
            server.Reconnected();
    }

    public void SendData(int opCode, GameSparksRT.DeliveryIntent intent, RTData data, int[] targetPlayers)
    {
        string targets = targetPlayers == null ? "all" : "[" + string.Join(",", targetPlayers) + "]";
        Console.WriteLine("[GameSparksRT] SendData op " + opCode + " " + intent + " to " + targets + " " + data + (connected ? "" : " (not connected, dropped)"));
        if (!connected)
            return;
        int current = session;
        var copy = data.Copy();
        AnswerPlatform.Post(() =>
        {
            if (session == current)
                server.Receive(GS.UserId, opCode, copy);
        });
    }
}
