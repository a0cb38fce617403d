// Stand-in for the GameSparks SDK (the game's server client): core entry point (GS) and the
// "platform" that answers requests from files and delivers everything on later engine frames.
//
// How requests are answered (nothing is sent over the network):
//   * Every request's Send(...) prints one line to standard output, e.g.
//       [GameSparks] LogEventRequest UpdateCurrency {"coin":10,"gem":2}
//       [GameSparks] DeviceAuthenticationRequest {"displayName":"x","scriptData":{...}}
//   * The answer is read from ONE JSON file in the answers folder. The folder is the environment
//     variable GAME_ANSWERS, default Path.Combine(AppContext.BaseDirectory, "answers").
//   * File naming rule:
//       LogEventRequest_<eventKey>.json     for a LogEventRequest_<eventKey> (e.g. LogEventRequest_UpdateCurrency.json)
//       MatchmakingRequest_<action>.json    for a MatchmakingRequest with SetAction (e.g. MatchmakingRequest_cancel.json)
//       <RequestClass>.json                 for every other request (DeviceAuthenticationRequest.json,
//                                           MatchmakingRequest.json, GetDownloadableRequest.json, ...)
//   * The file holds the response JSON, e.g. {"scriptData":{...}} or {"error":{"error":101}}, plus the
//     fields the response class reads (userId, url, size, ...). A response with an "error" key is an
//     error response (a non-object "error" value v is read as {"error":v}).
//   * No file (or a file that is not a JSON object) -> the answer is {"error":{"error":"no answer"}}.
//   * Send(callback) gets every response; Send(ok, error) gets ok for good ones, error for errors.
//   * Responses are delivered on the next engine frame (UnityEngine.EngineLoop.OnUpdate), never inside Send.
//
// Messages (ScriptMessage_*, MatchFoundMessage, MatchNotFoundMessage, Challenge*Message):
//   an answer file may hold a key "messages": [ {...}, ... ]. Each entry is raised to its class's
//   static Listener on the frame after the response. "@class" picks the class:
//     {"@class":".ScriptMessage","extCode":"LevelUp","data":{...}}   -> ScriptMessage_LevelUp (Data = "data")
//     {"@class":".MatchFoundMessage","participants":[{"id":"..","displayName":"..","peerId":1,"scriptData":{..}}]}
//     {"@class":".MatchNotFoundMessage","scriptData":{...}}
//     {"@class":".ChallengeStartedMessage"} / ".ChallengeWonMessage" / ".ChallengeLostMessage"
//   The "messages" key is not part of the response itself.
//
// Availability: the GameSparksUnity component, when it starts, raises GS.GameSparksAvailable(true) on a
// following frame, or (false) when the environment variable GAME_OFFLINE=1.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameSparks.Core
{
    public static class GS
    {
        // Raised with true once the (stand-in) server is reachable, false when offline.
        public static event Action<bool> GameSparksAvailable;

        // The user id of the last successful authentication (used to find the player's own RT peer).
        internal static string UserId;

        internal static void RaiseAvailable(bool available)
        {
            Console.WriteLine("[GameSparks] GameSparksAvailable " + (available ? "true" : "false"));
            GameSparksAvailable?.Invoke(available);
        }
    }
}

namespace GameSparks.Platforms
{
    // Answers folder and the per-frame delivery queue shared by requests, messages and RT packets.
    public static class AnswerPlatform
    {
        private static readonly Queue<KeyValuePair<int, Action>> queue = new Queue<KeyValuePair<int, Action>>();
        private static bool hooked;

        public static string AnswersFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("GAME_ANSWERS");
                return string.IsNullOrEmpty(folder) ? Path.Combine(AppContext.BaseDirectory, "answers") : folder;
            }
        }

        // Runs the action on a later frame than the current one (on the engine's OnUpdate).
        internal static void Post(Action action)
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.OnUpdate += Drain;
            }
            queue.Enqueue(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        private static void Drain()
        {
            int now = Time.frameCount;
            // Items posted during this drain carry the current frame and wait for the next one.
            while (queue.Count > 0 && queue.Peek().Key < now)
            {
                Action action = queue.Dequeue().Value;
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // The response JSON from <folder>/<fileName>, or the "no answer" error response.
        internal static JObject ReadAnswer(string fileName)
        {
            string path = Path.Combine(AnswersFolder, fileName);
            if (File.Exists(path))
            {
                try
                {
                    if (JToken.Parse(File.ReadAllText(path)) is JObject answer)
                        return answer;
                    Console.WriteLine("[GameSparks] answer " + path + " is not a JSON object");
                }
                catch (JsonException e)
                {
                    Console.WriteLine("[GameSparks] answer " + path + " is not valid JSON: " + e.Message);
                }
            }
            else
            {
                Console.WriteLine("[GameSparks] no answer file " + path);
            }
            return new JObject { ["error"] = new JObject { ["error"] = "no answer" } };
        }

        internal static string SafeFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return name;
        }
    }
}
