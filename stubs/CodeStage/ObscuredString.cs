// Stand-in for Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredString as a
// plain string holder with no encryption; converts both ways with string (null stays null).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [Newtonsoft.Json.JsonConverter(typeof(ObscuredValueConverter))]
    public sealed class ObscuredString : IEquatable<ObscuredString>, IObscuredValue
    {
        /// <summary>
        /// Kept as the plain string, while the library stores it encrypted.
        /// </summary>
        private readonly string value;

        private ObscuredString(string value) { this.value = value; }

        object IObscuredValue.PlainValue => value;

        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value?.value;

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is null || b is null) return false;
            return string.Equals(a.value, b.value, StringComparison.Ordinal);
        }

        public static bool operator !=(ObscuredString a, ObscuredString b) => !(a == b);

        public bool Equals(ObscuredString other) => !(other is null) && string.Equals(value, other.value, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is ObscuredString other ? Equals(other) : obj is string plain && string.Equals(value, plain, StringComparison.Ordinal);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value;
    }
}
