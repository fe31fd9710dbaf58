// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the menu shown by a long press or a tap on a
// view. Nothing is drawn, so dismissing it does nothing.
using Foundation;

namespace UIKit
{
    public class UIContextMenuInteraction : NSObject
    {
        public void DismissMenu()
        {
        }
    }
}
