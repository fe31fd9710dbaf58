// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): told when a presented controller goes away.
using Foundation;

namespace UIKit
{
    public class UIAdaptivePresentationControllerDelegate : NSObject
    {
        public virtual void DidDismiss(UIPresentationController presentationController) { }
    }
}
