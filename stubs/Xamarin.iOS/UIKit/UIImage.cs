// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): an image, which draws nothing.
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UIImage : NSObject
    {
        public void Draw(CGRect rect)
        {
        }
    }
}
