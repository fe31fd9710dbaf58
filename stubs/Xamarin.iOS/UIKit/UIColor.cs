// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a colour.
using Foundation;

namespace UIKit
{
    public class UIColor : NSObject
    {
        public static UIColor White { get; } = new UIColor();

        public static UIColor Black { get; } = new UIColor();

        public static UIColor Gray { get; } = new UIColor();

        // Nothing is drawn with the colour.
        public void SetColor()
        {
        }
    }
}
