// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a colour.
using Foundation;

namespace UIKit
{
    public class UIColor : NSObject
    {
        public static UIColor White { get; } = new UIColor();
    }
}
