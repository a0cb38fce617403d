// Stand-in for Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredLong as a plain
// long value with no encryption; converts both ways with long and works like one in arithmetic and comparisons.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [Newtonsoft.Json.JsonConverter(typeof(ObscuredValueConverter))]
    public struct ObscuredLong : IEquatable<ObscuredLong>, IComparable<ObscuredLong>, IComparable, IFormattable, IObscuredValue
    {
        /// <summary>
        /// Kept as the plain long, while the library keeps it encrypted in memory under a crypto
        /// key.
        /// </summary>
        private long value;

        private ObscuredLong(long value) { this.value = value; }

        /// <summary>Nothing is encrypted, so a new key changes nothing.</summary>
        public static void SetNewCryptoKey(long newKey) { }

        object IObscuredValue.PlainValue => value;

        public static implicit operator ObscuredLong(long value) => new ObscuredLong(value);
        public static implicit operator long(ObscuredLong value) => value.value;

        public static ObscuredLong operator ++(ObscuredLong a) => new ObscuredLong((long)(a.value + 1));
        public static ObscuredLong operator --(ObscuredLong a) => new ObscuredLong((long)(a.value - 1));
        public static ObscuredLong operator +(ObscuredLong a, ObscuredLong b) => new ObscuredLong(a.value + b.value);
        public static ObscuredLong operator -(ObscuredLong a, ObscuredLong b) => new ObscuredLong(a.value - b.value);
        public static ObscuredLong operator *(ObscuredLong a, ObscuredLong b) => new ObscuredLong(a.value * b.value);
        public static ObscuredLong operator /(ObscuredLong a, ObscuredLong b) => new ObscuredLong(a.value / b.value);
        public static ObscuredLong operator %(ObscuredLong a, ObscuredLong b) => new ObscuredLong(a.value % b.value);

        public static bool operator ==(ObscuredLong a, ObscuredLong b) => a.value == b.value;
        public static bool operator !=(ObscuredLong a, ObscuredLong b) => a.value != b.value;
        public static bool operator <(ObscuredLong a, ObscuredLong b) => a.value < b.value;
        public static bool operator >(ObscuredLong a, ObscuredLong b) => a.value > b.value;
        public static bool operator <=(ObscuredLong a, ObscuredLong b) => a.value <= b.value;
        public static bool operator >=(ObscuredLong a, ObscuredLong b) => a.value >= b.value;

        public bool Equals(ObscuredLong other) => value.Equals(other.value);
        public override bool Equals(object obj) => obj is ObscuredLong other ? Equals(other) : obj is long plain && value.Equals(plain);
        public override int GetHashCode() => value.GetHashCode();
        public int CompareTo(ObscuredLong other) => value.CompareTo(other.value);
        public int CompareTo(object obj) => obj is ObscuredLong other ? CompareTo(other) : value.CompareTo(obj);

        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
        public string ToString(IFormatProvider provider) => value.ToString(provider);
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }
}
