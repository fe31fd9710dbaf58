// Stand-in for Xamarin.iOS' System.nfloat (the iOS host, not served here): a floating-point number as wide as the
// device's, which the sizes and places of views are. It converts as Xamarin.iOS' does: from the narrower numbers
// at once, from a double only when asked, to a double at once.
using System.Globalization;

namespace System
{
    public readonly struct nfloat : IComparable<nfloat>, IEquatable<nfloat>
    {
        /// <summary>
        /// Always a double here; on a 32-bit device the Xamarin.iOS nfloat holds a float.
        /// </summary>
        readonly double _Value;

        public nfloat(double value) => _Value = value;

        public static implicit operator nfloat(float value) => new nfloat(value);
        public static implicit operator nfloat(int value) => new nfloat(value);
        public static explicit operator nfloat(double value) => new nfloat(value);

        public static implicit operator double(nfloat value) => value._Value;

        public static nfloat operator -(nfloat value) => new nfloat(-value._Value);
        public static nfloat operator +(nfloat left, nfloat right) => new nfloat(left._Value + right._Value);
        public static nfloat operator *(nfloat left, nfloat right) => new nfloat(left._Value * right._Value);
        public static nfloat operator /(nfloat left, nfloat right) => new nfloat(left._Value / right._Value);

        public static bool operator ==(nfloat left, nfloat right) => left._Value == right._Value;
        public static bool operator !=(nfloat left, nfloat right) => left._Value != right._Value;
        public static bool operator <=(nfloat left, nfloat right) => left._Value <= right._Value;
        public static bool operator >=(nfloat left, nfloat right) => left._Value >= right._Value;

        public int CompareTo(nfloat other) => _Value.CompareTo(other._Value);
        public bool Equals(nfloat other) => _Value == other._Value;
        public override bool Equals(object obj) => obj is nfloat other && Equals(other);
        public override int GetHashCode() => _Value.GetHashCode();
        public override string ToString() => _Value.ToString(CultureInfo.CurrentCulture);
    }
}
