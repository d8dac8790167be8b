// Working replacement of the Anti-Cheat Toolkit obscured value types, written for this project from its callers:
// each struct holds its value plainly and converts implicitly to and from the plain type.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private int value;
        public ObscuredInt(int value) { this.value = value; }
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
        public static implicit operator int(ObscuredInt v) { return v.value; }
        public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.value + 1); }
        public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v.value - 1); }
        public bool Equals(ObscuredInt other) { return value == other.value; }
        /// <summary>
        /// Equals(object) also returns true for a plain int that holds the same value, and
        /// ObscuredFloat and ObscuredBool do the same with float and bool; the toolkit's
        /// Equals(object) returns false for anything that is not the same obscured type.
        /// </summary>
        public override bool Equals(object obj) { return obj is ObscuredInt o ? value == o.value : obj is int i && value == i; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        private float value;
        public ObscuredFloat(float value) { this.value = value; }
        public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
        public static implicit operator float(ObscuredFloat v) { return v.value; }
        public static ObscuredFloat operator ++(ObscuredFloat v) { return new ObscuredFloat(v.value + 1f); }
        public static ObscuredFloat operator --(ObscuredFloat v) { return new ObscuredFloat(v.value - 1f); }
        public bool Equals(ObscuredFloat other) { return value.Equals(other.value); }
        public override bool Equals(object obj) { return obj is ObscuredFloat o ? value.Equals(o.value) : obj is float f && value.Equals(f); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private bool value;
        public ObscuredBool(bool value) { this.value = value; }
        public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
        public static implicit operator bool(ObscuredBool v) { return v.value; }
        public bool Equals(ObscuredBool other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredBool o ? value == o.value : obj is bool b && value == b; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }
}
