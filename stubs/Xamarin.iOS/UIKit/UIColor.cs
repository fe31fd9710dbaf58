// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a colour; nothing is drawn with it.
using Foundation;

namespace UIKit
{
    public class UIColor : NSObject
    {
        public UIColor()
        {
        }

        public UIColor(float red, float green, float blue, float alpha)
        {
        }

        public static UIColor White { get; } = new UIColor();

        public static UIColor Black { get; } = new UIColor();

        public static UIColor Orange { get; } = new UIColor();

        public static UIColor FromRGB(int red, int green, int blue) => new UIColor(red / 255f, green / 255f, blue / 255f, 1);

        public CoreGraphics.CGColor CGColor => new CoreGraphics.CGColor();
    }
}
