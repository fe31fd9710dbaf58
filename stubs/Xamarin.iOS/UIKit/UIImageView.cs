// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): views that draw nothing.
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UIView : NSObject
    {
        public CGRect Frame { get; set; }

        public CALayer Layer { get; } = new CALayer();
    }

    public class UIImageView : UIView
    {
    }
}
