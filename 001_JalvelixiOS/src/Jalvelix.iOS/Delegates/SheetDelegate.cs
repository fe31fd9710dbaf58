/*
 * On sheet dismissal, adds the visible item's parent media to its dossier, clears the sheet view
 * model's cache, saves the media with the item's asset URL, then dismisses the view controller and
 * signals scroll end.
 */
using UIKit;
using Jalvelix.iOS.Renderers;
using Jalvelix.Models;

namespace Jalvelix.iOS.Delegates
{
    public class SheetDelegate : UISheetPresentationControllerDelegate
    {
        private MediaSwipePageRenderer _renderer;

        public SheetDelegate(MediaSwipePageRenderer renderer)
        { _renderer = renderer; }

        public override void DidDismiss(UIPresentationController presentationController)
        {
            DossierMedia Item = _renderer.VisibleItem.Parent;
            DossierItem dossierItem = Item.Dossier;
            dossierItem.AddMedia(Item);
            var vm = _renderer.DiffableSheetVM;
            vm.InvalidateCache();
            DossierItemOperations.AddMediaItemAsync(Item, _renderer.VisibleItem.AssetUrl);
            _renderer.DismissViewController(true, null);
            _renderer.ScrollViewDidEnd();
        }
    }
}
