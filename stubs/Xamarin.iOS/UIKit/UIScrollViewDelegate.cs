// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the delegate of a scroll view.
using Foundation;

namespace UIKit
{
    public class UIScrollViewDelegate : NSObject
    {
    }
}
