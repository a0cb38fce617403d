// Stand-in for SimpleJSON (namespace SimpleJSON): JSON.Parse and JSONNode, handing the parsing and
// printing on to Newtonsoft.Json (JToken). Keeps SimpleJSON's forgiving reads: a missing key or index
// gives a node that equals null, whose Value is "" and whose numbers read as 0, instead of throwing.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses JSON text. Empty text gives an empty string node; a bare word that is not
        /// JSON (e.g. abc) gives a string node holding it, as SimpleJSON does.</summary>
        public static JSONNode Parse(string aJSON)
        {
            string text = aJSON == null ? "" : aJSON.Trim();
            if (text.Length == 0) return new JSONNode(new JValue(""));
            try
            {
                using (var reader = new JsonTextReader(new StringReader(text)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    JToken token = JToken.ReadFrom(reader);
                    while (reader.Read())
                    {
                        if (reader.TokenType != JsonToken.Comment)
                            throw new JsonReaderException("JSON Parse: additional text after the value.");
                    }
                    return new JSONNode(token);
                }
            }
            catch (JsonReaderException)
            {
                if (text[0] == '{' || text[0] == '[' || text[0] == '"') throw;
                return new JSONNode(new JValue(text));
            }
        }
    }

    /// <summary>One value of a parsed JSON text (object, array, string, number, bool or null), or the
    /// "missing" node returned for a key or index that is not there.</summary>
    public class JSONNode
    {
        private readonly JToken token; // null: missing key/index

        internal JSONNode(JToken token) { this.token = token; }

        private static readonly JSONNode missing = new JSONNode(null);

        private bool IsMissing => token == null;

        private bool IsJsonNull => token != null && token.Type == JTokenType.Null;

        public JSONNode this[string aKey]
        {
            get
            {
                if (token is JObject obj && aKey != null && obj.TryGetValue(aKey, out JToken child))
                    return new JSONNode(child);
                return missing;
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                if (token is JArray arr)
                    return aIndex >= 0 && aIndex < arr.Count ? new JSONNode(arr[aIndex]) : missing;
                if (token is JObject obj)
                {
                    int i = 0;
                    foreach (var property in obj.Properties())
                    {
                        if (i++ == aIndex) return new JSONNode(property.Value);
                    }
                }
                return missing;
            }
        }

        /// <summary>Number of children of an object or array; 0 for anything else.</summary>
        public int Count
        {
            get
            {
                if (token is JArray arr) return arr.Count;
                if (token is JObject obj) return obj.Count;
                return 0;
            }
        }

        /// <summary>The value as text: a string's characters, a number or bool as written, "null" for a
        /// JSON null, "" for objects, arrays and missing nodes.</summary>
        public string Value
        {
            get
            {
                if (token == null) return "";
                switch (token.Type)
                {
                    case JTokenType.Null: return "null";
                    case JTokenType.String: return (string)token;
                    case JTokenType.Boolean: return (bool)token ? "true" : "false";
                    case JTokenType.Integer:
                    case JTokenType.Float:
                        return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
                    case JTokenType.Object:
                    case JTokenType.Array:
                        return "";
                    default:
                        return token is JValue v && v.Value != null
                            ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : "";
                }
            }
        }

        /// <summary>True for a JSON null and for a missing key/index.</summary>
        public bool IsNull => IsMissing || IsJsonNull;

        public double AsDouble
        {
            get
            {
                if (token == null) return 0.0;
                switch (token.Type)
                {
                    case JTokenType.Integer:
                    case JTokenType.Float:
                        return (double)token;
                    case JTokenType.Boolean:
                        return (bool)token ? 1.0 : 0.0;
                    default:
                        return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0.0;
                }
            }
        }

        public int AsInt
        {
            get
            {
                if (token != null && token.Type == JTokenType.Integer)
                {
                    long l = AsLong;
                    if (l >= int.MinValue && l <= int.MaxValue) return (int)l;
                }
                return (int)AsDouble;
            }
        }

        public long AsLong
        {
            get
            {
                if (token == null) return 0L;
                switch (token.Type)
                {
                    case JTokenType.Integer:
                        object raw = ((JValue)token).Value;
                        return raw is long l ? l : (long)(double)token;
                    case JTokenType.Float:
                        return (long)(double)token;
                    case JTokenType.Boolean:
                        return (bool)token ? 1L : 0L;
                    default:
                        return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long v) ? v : 0L;
                }
            }
        }

        /// <summary>A bool reads as itself, a number as non-zero, null/missing as false, and a string as
        /// "true"/"false" when it is one, otherwise as whether it is non-empty.</summary>
        public bool AsBool
        {
            get
            {
                if (token == null) return false;
                switch (token.Type)
                {
                    case JTokenType.Null: return false;
                    case JTokenType.Boolean: return (bool)token;
                    case JTokenType.Integer:
                    case JTokenType.Float:
                        return AsDouble != 0.0;
                    default:
                        string s = Value;
                        return bool.TryParse(s, out bool b) ? b : !string.IsNullOrEmpty(s);
                }
            }
        }

        /// <summary>The node as compact JSON text; "null" for a missing node.</summary>
        public override string ToString()
        {
            if (token == null) return "null";
            return token.ToString(Formatting.None);
        }

        public static implicit operator string(JSONNode d) => d == null ? null : d.Value;

        private static bool IsNullLike(object o) => o is null || (o is JSONNode n && n.IsNull);

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = IsNullLike(a), bNull = IsNullLike(b);
            if (aNull && bNull) return true;
            return !aNull && a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);

        /// <summary>Two nodes are equal when they are the same value of the same parsed text.</summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return obj is JSONNode other && token != null && ReferenceEquals(token, other.token);
        }

        public override int GetHashCode() => token == null ? 0 : RuntimeHelpers.GetHashCode(token);
    }
}
