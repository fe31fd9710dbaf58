// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): views that draw nothing.
using Foundation;

namespace UIKit
{
    public class UIView : NSObject
    {
    }

    public class UIImageView : UIView
    {
    }
}
