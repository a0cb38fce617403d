// Stand-in for Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt as a plain
// int value with no encryption; converts both ways with int and works like one in arithmetic and comparisons.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [Newtonsoft.Json.JsonConverter(typeof(ObscuredValueConverter))]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IComparable, IFormattable, IObscuredValue
    {
        /// <summary>
        /// Kept as the plain int, while the library keeps it encrypted in memory under a crypto
        /// key.
        /// </summary>
        private int value;

        private ObscuredInt(int value) { this.value = value; }

        /// <summary>Nothing is encrypted, so a new key changes nothing.</summary>
        public static void SetNewCryptoKey(int newKey) { }

        object IObscuredValue.PlainValue => value;

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.value;

        public static ObscuredInt operator ++(ObscuredInt a) => new ObscuredInt((int)(a.value + 1));
        public static ObscuredInt operator --(ObscuredInt a) => new ObscuredInt((int)(a.value - 1));
        public static ObscuredInt operator +(ObscuredInt a, ObscuredInt b) => new ObscuredInt(a.value + b.value);
        public static ObscuredInt operator -(ObscuredInt a, ObscuredInt b) => new ObscuredInt(a.value - b.value);
        public static ObscuredInt operator *(ObscuredInt a, ObscuredInt b) => new ObscuredInt(a.value * b.value);
        public static ObscuredInt operator /(ObscuredInt a, ObscuredInt b) => new ObscuredInt(a.value / b.value);
        public static ObscuredInt operator %(ObscuredInt a, ObscuredInt b) => new ObscuredInt(a.value % b.value);

        public static bool operator ==(ObscuredInt a, ObscuredInt b) => a.value == b.value;
        public static bool operator !=(ObscuredInt a, ObscuredInt b) => a.value != b.value;
        public static bool operator <(ObscuredInt a, ObscuredInt b) => a.value < b.value;
        public static bool operator >(ObscuredInt a, ObscuredInt b) => a.value > b.value;
        public static bool operator <=(ObscuredInt a, ObscuredInt b) => a.value <= b.value;
        public static bool operator >=(ObscuredInt a, ObscuredInt b) => a.value >= b.value;

        public bool Equals(ObscuredInt other) => value.Equals(other.value);
        public override bool Equals(object obj) => obj is ObscuredInt other ? Equals(other) : obj is int plain && value.Equals(plain);
        public override int GetHashCode() => value.GetHashCode();
        public int CompareTo(ObscuredInt other) => value.CompareTo(other.value);
        public int CompareTo(object obj) => obj is ObscuredInt other ? CompareTo(other) : value.CompareTo(obj);

        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
        public string ToString(IFormatProvider provider) => value.ToString(provider);
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }
}
