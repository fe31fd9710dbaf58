// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): what shows a presented controller.
using Foundation;

namespace UIKit
{
    public class UIPresentationController : NSObject
    {
        public UIAdaptivePresentationControllerDelegate Delegate { get; set; }
    }
}
