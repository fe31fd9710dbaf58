// Stand-in for Xamarin.iOS' CoreAnimation (the iOS host, not served here): a view's layer, which draws nothing; it keeps its values.
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
    public class CALayer : NSObject
    {
        public CGColor BorderColor { get; set; }

        public CGColor BackgroundColor { get; set; }

        public double BorderWidth { get; set; }

        public double CornerRadius { get; set; }
    }
}
