/*
 * Reacts to a tap on a filter cell by taking the filter at the tapped row from the view model's
 * Filters list and awaiting RefreshForFilterChange with it.
 */
using System;
using UIKit;

namespace Jalvelix.iOS.Delegates
{
    public class ServiceFilterUICollectionViewDelegate : UICollectionViewDelegate
    {
        private Jalvelix.ViewModels.DiffableScheduledServiceViewModel _viewModel;

        public ServiceFilterUICollectionViewDelegate(Jalvelix.ViewModels.DiffableScheduledServiceViewModel viewModel)
        {
            _viewModel = viewModel;

        }

        public async override void ItemSelected(UICollectionView collectionView, Foundation.NSIndexPath indexPath)
        {
            await _viewModel.RefreshForFilterChange(_viewModel.Filters[(int)indexPath.Row]);

        }
    }
}
