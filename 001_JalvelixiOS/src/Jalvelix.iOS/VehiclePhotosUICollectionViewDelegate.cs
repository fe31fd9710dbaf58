/*
 * Forwards item taps to the view model as a section and row pair. On iOS 15 or later a long press
 * builds a menu for the first pressed index path, looking the item up in MediaItems by row alone.
 * The menu has a title entry with the file name, a destructive-styled Delete and a Preview;
 * earlier versions return null and show no menu.
 */
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;
using Jalvelix.IContracts;
using Jalvelix.Utilities;

namespace Jalvelix.iOS
{
    public class VehiclePhotosUICollectionViewDelegate : UICollectionViewDelegate
    {
        private readonly ICollectionViewViewModel _ViewModel;

        public VehiclePhotosUICollectionViewDelegate(ICollectionViewViewModel vm)
        {
            _ViewModel = vm;
        }

        public override async void ItemSelected(UICollectionView collectionView, NSIndexPath indexPath)
        {
            await _ViewModel.ItemSelected((int)indexPath.Section, (int)indexPath.Row);
        }

        public override UIContextMenuConfiguration GetContextMenuConfiguration(UICollectionView collectionView, NSIndexPath[] indexPaths, CGPoint point)
        {
            if (Jalvelix.Models.Constants.iOSVersionNo >= 15)
            {
                // Only the first index path is used when several are pressed.
                var indexPath = indexPaths.First();
                var _Media = _ViewModel.MediaItems.ElementAt((int)indexPath.Row);

                // Concatenating with "" turns a null file name into an empty title.
                var close = UIAction.Create(""+_Media.FileName, UIImage.GetSystemImage("xmark"), null, x => { });

                close.ContextImagePlacement = UIMenuElementImagePlacement.BlockUntilRealized;

                // Acts on the captured local _Media, so the item deleted is the one that was
                // pressed.
                var delete = UIAction.Create("Delete", UIImage.GetSystemImage("trash"), null, close =>
                {
                    _ViewModel.Delete(_Media);
                });

                delete.Attributes = UIMenuElementAttributes.Destructive;

                delete.ContextImagePlacement = UIMenuElementImagePlacement.BlockUntilRealized;

                var preview = UIAction.Create("Preview", UIImage.GetSystemImage("eye"), null, close =>
                {
                    // Preview runs only when MediaItems holds at least two items: with one item
                    // cnt is 0 and nothing happens.
                    int cnt = _ViewModel.MediaItems.Count - 1;
                    if(cnt > 0)
                    {
                        _ViewModel.Preview(_Media);
                    }
                });

                preview.ContextImagePlacement = UIMenuElementImagePlacement.BlockUntilRealized;

                var menu = UIMenu.Create("", new[] { close, delete, preview });


                return UIContextMenuConfiguration.Create(null, _ => menu);
            }
            else
            {
                return null;
            }
        }
    }
}
