// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): a string object.
namespace Foundation
{
    public class NSString : NSObject
    {
        readonly string _Value;

        /// <summary>
        /// A null string is accepted here; Xamarin.iOS throws.
        /// </summary>
        public NSString(string value) => _Value = value;

        public override string ToString() => _Value;

        public static NSString FromObject(object value) => new NSString(value?.ToString());

        public static implicit operator string(NSString value) => value?._Value;

        public static explicit operator NSString(string value) => new NSString(value);

        public override bool Equals(object obj) => obj is NSString other && other._Value == _Value;

        public override int GetHashCode() => _Value?.GetHashCode() ?? 0;

        // Nothing is drawn.
        public CoreGraphics.CGSize DrawString(CoreGraphics.CGRect rect, UIKit.UIFont font) => rect.Size;
    }
}
