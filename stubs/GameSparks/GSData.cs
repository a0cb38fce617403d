// Stand-in for GameSparks.Core GSData / GSRequestData: a JSON object (Newtonsoft JObject inside)
// with the typed getters and adders the game calls.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public class GSData
    {
        internal readonly JObject json;

        internal GSData(JObject json)
        {
            this.json = json ?? new JObject();
        }

        // The object as compact JSON text.
        public string JSON => json.ToString(Formatting.None);

        // Null when the key is missing, null, or not a number.
        public int? GetInt(string key)
        {
            JToken token = json[key];
            if (token == null || token.Type == JTokenType.Null)
                return null;
            try { return token.Value<int>(); }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { return null; }
        }

        // Null when the key is missing or null; other values as their text.
        public string GetString(string key)
        {
            JToken token = json[key];
            if (token == null || token.Type == JTokenType.Null)
                return null;
            return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        }

        public override string ToString() => JSON;
    }

    public class GSRequestData : GSData
    {
        public GSRequestData() : base(new JObject()) { }

        public GSRequestData AddString(string key, string value)
        {
            json[key] = value;
            return this;
        }
    }
}
