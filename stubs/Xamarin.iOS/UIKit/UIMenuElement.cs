// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): an element of a menu.
using Foundation;

namespace UIKit
{
    public class UIMenuElement : NSObject
    {
    }
}
