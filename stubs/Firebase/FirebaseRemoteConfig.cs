// Stand-in for Firebase Remote Config (namespace Firebase.RemoteConfig): SetDefaults keeps the
// defaults; FetchAsync reads the flat JSON object in <answers>/remote_config.json (if present);
// ActivateFetched makes the fetched values active; GetValue gives the active value, else the
// default, else an empty value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        private readonly string text;

        internal ConfigValue(string text)
        {
            this.text = text;
        }

        public string StringValue => text ?? string.Empty;

        public long LongValue
        {
            get
            {
                if (long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
                if (double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return (long)d;
                return 0;
            }
        }

        public double DoubleValue =>
            double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;

        public bool BooleanValue
        {
            get
            {
                switch (StringValue.Trim().ToLowerInvariant())
                {
                    case "true": case "1": case "yes": case "y": case "on": return true;
                    default: return false;
                }
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        private const string FileName = "remote_config.json";
        private static readonly object gate = new object();
        private static Dictionary<string, string> defaults = new Dictionary<string, string>();
        private static Dictionary<string, string> active = new Dictionary<string, string>();
        private static Dictionary<string, string> fetched;

        public static void SetDefaults(IDictionary<string, object> defaultValues)
        {
            var d = new Dictionary<string, string>();
            if (defaultValues != null)
                foreach (var kv in defaultValues)
                    d[kv.Key] = ToText(kv.Value);
            lock (gate) defaults = d;
        }

        /// <summary>Reads the answers file now; the task is already complete when returned.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            // The cacheExpiration argument is ignored in this stub, so every call reads the file
            // again; the real Remote Config SDK serves values it has already fetched until that
            // expiration has passed.
            string path = AnswersFolder.File(FileName);
            if (!File.Exists(path))
            {
                Console.WriteLine("[Firebase] remote config fetch: no " + path);
                return Task.CompletedTask;
            }
            var values = new Dictionary<string, string>();
            JObject root;
            try
            {
                root = JObject.Parse(File.ReadAllText(path));
            }
            catch (JsonException e)
            {
                Console.WriteLine("[Firebase] remote config fetch failed: " + path + ": " + e.Message);
                return Task.FromException(e);
            }
            foreach (var prop in root.Properties())
            {
                values[prop.Name] = prop.Value.Type == JTokenType.String
                    ? (string)prop.Value
                    : prop.Value.Type == JTokenType.Null ? string.Empty : prop.Value.ToString(Formatting.None);
            }
            lock (gate) fetched = values;
            Console.WriteLine("[Firebase] remote config fetch: " + values.Count + " values from " + path);
            return Task.CompletedTask;
        }

        /// <summary>True when fetched values were waiting and are now active.</summary>
        public static bool ActivateFetched()
        {
            lock (gate)
            {
                if (fetched == null) return false;
                active = fetched;
                fetched = null;
                return true;
            }
        }

        public static ConfigValue GetValue(string key)
        {
            lock (gate)
            {
                if (key != null && active.TryGetValue(key, out string v)) return new ConfigValue(v);
                if (key != null && defaults.TryGetValue(key, out string d)) return new ConfigValue(d);
                return new ConfigValue(string.Empty);
            }
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case null: return string.Empty;
                case string s: return s;
                case bool b: return b ? "true" : "false";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
