/*
 * Sheet presentation delegate that keeps the page renderer passed to its constructor; its
 * DidDismiss override has an empty body, so dismissal runs no code here.
 */
using UIKit;
using Jalvelix.iOS.Renderers;
using Jalvelix.Models;

namespace Jalvelix.iOS.Delegates
{
    public class ScheduledServiceFilterSheetDelegate : UISheetPresentationControllerDelegate
    {
        private Xamarin.Forms.Platform.iOS.PageRenderer _renderer;

        public ScheduledServiceFilterSheetDelegate(Xamarin.Forms.Platform.iOS.PageRenderer renderer)
        { _renderer = renderer; }

        public override void DidDismiss(UIPresentationController presentationController)
        {

            
        }
    }
}
