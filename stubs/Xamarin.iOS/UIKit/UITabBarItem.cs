// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the item of a tab bar, which draws nothing.
using Foundation;

namespace UIKit
{
    public class UITabBarItem : NSObject
    {
    }
}
