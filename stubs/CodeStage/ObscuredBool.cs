// Stand-in for Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredBool as a
// plain bool with no encryption; converts both ways with bool.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [Newtonsoft.Json.JsonConverter(typeof(ObscuredValueConverter))]
    public struct ObscuredBool : IEquatable<ObscuredBool>, IObscuredValue
    {
        /// <summary>
        /// Kept as the plain bool, while the library stores it encrypted.
        /// </summary>
        private bool value;

        private ObscuredBool(bool value) { this.value = value; }

        object IObscuredValue.PlainValue => value;

        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool value) => value.value;

        public static bool operator ==(ObscuredBool a, ObscuredBool b) => a.value == b.value;
        public static bool operator !=(ObscuredBool a, ObscuredBool b) => a.value != b.value;

        public bool Equals(ObscuredBool other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredBool other ? Equals(other) : obj is bool plain && value == plain;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }
}
