// Stand-in for Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): lets Newtonsoft.Json
// (the JsonUtility stand-in) read and write the Obscured* values as their plain value, the way the
// engine's inspector/serializer shows them.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal interface IObscuredValue
    {
        object PlainValue { get; }
    }

    internal sealed class ObscuredValueConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(IObscuredValue).IsAssignableFrom(objectType);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null) writer.WriteNull();
            else writer.WriteValue(((IObscuredValue)value).PlainValue);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            object raw = reader.Value;
            var inv = CultureInfo.InvariantCulture;
            if (objectType == typeof(ObscuredString)) return (ObscuredString)(raw == null ? null : Convert.ToString(raw, inv));
            if (objectType == typeof(ObscuredInt)) return (ObscuredInt)(raw == null ? 0 : Convert.ToInt32(raw, inv));
            if (objectType == typeof(ObscuredFloat)) return (ObscuredFloat)(raw == null ? 0f : Convert.ToSingle(raw, inv));
            if (objectType == typeof(ObscuredLong)) return (ObscuredLong)(raw == null ? 0L : Convert.ToInt64(raw, inv));
            if (objectType == typeof(ObscuredBool)) return (ObscuredBool)(raw != null && Convert.ToBoolean(raw, inv));
            throw new JsonSerializationException("Unsupported obscured type " + objectType);
        }
    }
}
