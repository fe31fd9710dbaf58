/*
 * Opens details when a scheduled service cell is tapped: the tapped row picks an item from the
 * view model's ServiceBag, and that item is passed to OpenDetailsCommandAsync.
 */
using System;
using UIKit;
using Jalvelix.Helpers;
using Jalvelix.Models;
using Jalvelix.ViewModels;
using Jalvelix.Views;

namespace Jalvelix.iOS.Delegates
{
    public class ScheduledServiceUICollectionViewDelegate : UICollectionViewDelegate
    {
        private DiffableScheduledServiceViewModel _viewModel;

        public ScheduledServiceUICollectionViewDelegate(DiffableScheduledServiceViewModel viewModel)
        {
            _viewModel = viewModel;
            
        }


        public async override void ItemSelected(UICollectionView collectionView, Foundation.NSIndexPath indexPath)
        {
            var section = (int)indexPath.Section;
            System.Diagnostics.Debug.WriteLine("Section: " + section);
            // The lookup uses the row alone, so row 2 maps to ServiceBag[2] in any section; the
            // section is only written to debug output.
            var selectedItem = _viewModel.ServiceBag[(int)indexPath.Row];
            await _viewModel.OpenDetailsCommandAsync((ScheduledServiceItem)selectedItem);

        }

       
    }
}
