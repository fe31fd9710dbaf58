// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): a number object.
namespace Foundation
{
    /// <summary>
    /// Holds every number as a double, true as 1 and false as 0; BoolValue means nonzero, and
    /// integer casts truncate.
    /// </summary>
    public class NSNumber : NSObject
    {
        public NSNumber()
        {
        }

        public NSNumber(bool value) => DoubleValue = value ? 1 : 0;

        public NSNumber(int value) => DoubleValue = value;

        public NSNumber(double value) => DoubleValue = value;

        public double DoubleValue { get; private set; }

        public bool BoolValue => DoubleValue != 0;

        public static NSNumber FromBoolean(bool value) => new NSNumber(value);

        public static NSNumber FromInt32(int value) => new NSNumber(value);

        public static NSNumber FromDouble(double value) => new NSNumber(value);

        public static implicit operator NSNumber(int value) => new NSNumber(value);

        public static explicit operator int(NSNumber value) => (int)value.DoubleValue;

        public static explicit operator long(NSNumber value) => (long)value.DoubleValue;

        public static explicit operator double(NSNumber value) => value.DoubleValue;

        public static explicit operator bool(NSNumber value) => value.BoolValue;

        public override string ToString() => DoubleValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
