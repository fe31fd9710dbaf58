/*
 * Drop delegate for the vehicle photos collection view, holding the photos page view model and its
 * renderer. PerformDrop ignores drops that have no destination index path. Otherwise it hands the
 * drop coordinator to ReorderItems, which goes through each dropped item and reads its local
 * object as a PhotoItem.
 */
using Foundation;
using UIKit;
using Jalvelix.Services;
using Jalvelix.Models;
using Jalvelix.Constants;
using Xamarin.Forms;
using static Jalvelix.iOS.PhotoCollectionController;
using Jalvelix.ViewModels;
using Jalvelix.iOS.Renderers;

namespace Jalvelix.iOS
{
    public class PBCollectionViewDropDelegate : UICollectionViewDropDelegate
    {
        private VehiclePhotosPageViewModel _ViewModel;
        private VehiclePhotosPageRenderer _cvRenderer;

        public PBCollectionViewDropDelegate(VehiclePhotosPageViewModel vm, VehiclePhotosPageRenderer cvRenderer)
        {
            _ViewModel = vm;
            _cvRenderer = cvRenderer;
        }

        public override void PerformDrop(UICollectionView collectionView, IUICollectionViewDropCoordinator coordinator)
        {
            var destinationIndexPath = coordinator.DestinationIndexPath;

            // Null when the drop point maps to no index path in the collection view.
            if (destinationIndexPath == null)
            {
                return;
            }
            ReorderItems(coordinator, destinationIndexPath, collectionView);
        }

        private async void ReorderItems(IUICollectionViewDropCoordinator coordinator, NSIndexPath destinationIndexPath, UICollectionView collectionView)
        {
            var items = coordinator.Items;
            for (int i = 0; i < items.Length; i++)
            {
                // LocalObject is only visible to the app that started the drag, and the as cast
                // gives null for anything else.
                var item = items[i].DragItem.LocalObject as PhotoCollectionController.PhotoItem;
            }
        }
    }
}
