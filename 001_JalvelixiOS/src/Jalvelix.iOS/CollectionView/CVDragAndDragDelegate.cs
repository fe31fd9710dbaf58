/*
 * UIKit drag delegate for a collection view, built with an ICollectionViewViewModel.
 */
using CoreGraphics;
using Foundation;
using Photos;
using UIKit;
using Jalvelix.Constants;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.ViewModels;
using Xamarin.Forms;

namespace Jalvelix.iOS
{
    public class CVDragAndDragDelegate : UICollectionViewDragDelegate
    {
        private ICollectionViewViewModel _ViewModel;

        public CVDragAndDragDelegate(ICollectionViewViewModel vm)
        {
        }
    }
}
