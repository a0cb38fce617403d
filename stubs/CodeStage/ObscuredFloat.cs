// Stand-in for Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredFloat as a plain
// float value with no encryption; converts both ways with float and works like one in arithmetic and comparisons.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [Newtonsoft.Json.JsonConverter(typeof(ObscuredValueConverter))]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IComparable, IFormattable, IObscuredValue
    {
        /// <summary>
        /// Kept as the plain float, while the library keeps it encrypted in memory under a crypto
        /// key.
        /// </summary>
        private float value;

        private ObscuredFloat(float value) { this.value = value; }

        /// <summary>Nothing is encrypted, so a new key changes nothing.</summary>
        public static void SetNewCryptoKey(int newKey) { }

        object IObscuredValue.PlainValue => value;

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat value) => value.value;

        public static ObscuredFloat operator ++(ObscuredFloat a) => new ObscuredFloat((float)(a.value + 1));
        public static ObscuredFloat operator --(ObscuredFloat a) => new ObscuredFloat((float)(a.value - 1));
        public static ObscuredFloat operator +(ObscuredFloat a, ObscuredFloat b) => new ObscuredFloat(a.value + b.value);
        public static ObscuredFloat operator -(ObscuredFloat a, ObscuredFloat b) => new ObscuredFloat(a.value - b.value);
        public static ObscuredFloat operator *(ObscuredFloat a, ObscuredFloat b) => new ObscuredFloat(a.value * b.value);
        public static ObscuredFloat operator /(ObscuredFloat a, ObscuredFloat b) => new ObscuredFloat(a.value / b.value);
        public static ObscuredFloat operator %(ObscuredFloat a, ObscuredFloat b) => new ObscuredFloat(a.value % b.value);

        public static bool operator ==(ObscuredFloat a, ObscuredFloat b) => a.value == b.value;
        public static bool operator !=(ObscuredFloat a, ObscuredFloat b) => a.value != b.value;
        public static bool operator <(ObscuredFloat a, ObscuredFloat b) => a.value < b.value;
        public static bool operator >(ObscuredFloat a, ObscuredFloat b) => a.value > b.value;
        public static bool operator <=(ObscuredFloat a, ObscuredFloat b) => a.value <= b.value;
        public static bool operator >=(ObscuredFloat a, ObscuredFloat b) => a.value >= b.value;

        public bool Equals(ObscuredFloat other) => value.Equals(other.value);
        public override bool Equals(object obj) => obj is ObscuredFloat other ? Equals(other) : obj is float plain && value.Equals(plain);
        public override int GetHashCode() => value.GetHashCode();
        public int CompareTo(ObscuredFloat other) => value.CompareTo(other.value);
        public int CompareTo(object obj) => obj is ObscuredFloat other ? CompareTo(other) : value.CompareTo(obj);

        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
        public string ToString(IFormatProvider provider) => value.ToString(provider);
        public string ToString(string format, IFormatProvider provider) => value.ToString(format, provider);
    }
}
