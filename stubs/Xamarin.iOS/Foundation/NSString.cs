// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): a string object.
namespace Foundation
{
    public class NSString : NSObject
    {
        readonly string _Value;

        public NSString(string value) => _Value = value;

        public override string ToString() => _Value;

        // Nothing is drawn.
        public CoreGraphics.CGSize DrawString(CoreGraphics.CGRect rect, UIKit.UIFont font) => rect.Size;
    }
}
