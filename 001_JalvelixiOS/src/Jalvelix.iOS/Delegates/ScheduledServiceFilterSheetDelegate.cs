using UIKit;
using Jalvelix.iOS.Renderers;
using Jalvelix.Models;

namespace Jalvelix.iOS.Delegates
{
    public class ScheduledServiceFilterSheetDelegate : UISheetPresentationControllerDelegate
    {
        private DiffableScheduledServicePageRenderer _renderer;

        public ScheduledServiceFilterSheetDelegate(DiffableScheduledServicePageRenderer renderer)
        { _renderer = renderer; }

        public override void DidDismiss(UIPresentationController presentationController)
        {

            
        }
    }
}
