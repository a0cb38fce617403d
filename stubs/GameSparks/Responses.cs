// Stand-in for GameSparks response types (GameSparks.Core GSTypedResponse and
// GameSparks.Api.Responses.*): each wraps the response JSON read from an answer file (see GS.cs).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public class GSTypedResponse
    {
        internal JObject json = new JObject();

        internal bool HasErrors => json["error"] != null && json["error"].Type != JTokenType.Null;

        // The "error" object; a plain value v reads as {"error":v}. Null when there is no error.
        public GSData Errors
        {
            get
            {
                if (!HasErrors) return null;
                JToken error = json["error"];
                return new GSData(error as JObject ?? new JObject { ["error"] = error });
            }
        }

        // The "scriptData" object, or null when the response has none.
        public GSData ScriptData => json["scriptData"] is JObject data ? new GSData(data) : null;

        public string JSONString => json.ToString(Formatting.None);

        // Called on the main thread just before the callback gets the response.
        internal virtual void OnDelivered() { }

        protected string Text(string key)
        {
            JToken token = json[key];
            return token == null || token.Type == JTokenType.Null ? null : (string)token;
        }
    }
}

namespace GameSparks.Api.Responses
{
    using GameSparks.Core;

    public class AuthenticationResponse : GSTypedResponse
    {
        public string UserId => Text("userId");

        internal override void OnDelivered()
        {
            if (!HasErrors && UserId != null)
                GS.UserId = UserId;
        }
    }

    public class RegistrationResponse : GSTypedResponse { }

    public class MatchmakingResponse : GSTypedResponse { }

    public class GetDownloadableResponse : GSTypedResponse
    {
        /// <summary>Where the file is. A relative url names a file in the answers folder (the stand-in's download server).</summary>
        public string Url
        {
            get
            {
                var url = Text("url");
                return url == null || url.Contains("://") || System.IO.Path.IsPathRooted(url) ? url : System.IO.Path.GetFullPath(System.IO.Path.Combine(GameSparks.Platforms.AnswerPlatform.AnswersFolder, url));
            }
        }

        public long? Size
        {
            get
            {
                JToken token = json["size"];
                return token == null || token.Type == JTokenType.Null ? (long?)null : token.Value<long>();
            }
        }
    }

    public class LogEventResponse : GSTypedResponse { }

    public class LogChallengeEventResponse : GSTypedResponse { }
}
