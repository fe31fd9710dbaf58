/*
 * Maps table taps and context menus to vehicles, picking each vehicle from the view model's
 * GroupedData by section and then by row. A tap navigates to the vehicle. On iOS 15 or later a
 * long press shows a menu with a title entry naming the vehicle, an Edit entry that opens the
 * vehicle editor in EditVehicle mode with that vehicle, and an add entry that opens it in
 * AddVehicle mode with no vehicle. Earlier versions return null.
 */
using System;
using System.Linq;
using Foundation;
using UIKit;
using Jalvelix.Models;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;

namespace Jalvelix.iOS
{
    public class VehiclesUITableViewDelegate : UITableViewDelegate
    {
        private readonly VehiclePageViewModel _ViewModel;
        /// <summary>
        /// Shared by taps and menus; the Edit lambda reads this field when it runs, so it edits the
        /// vehicle most recently tapped or pressed.
        /// </summary>
        private VehicleItem _Vehicle;

        /// <summary>
        /// The view model may be omitted, but every callback reads _ViewModel.GroupedData, so one
        /// must be supplied before rows are tapped or pressed.
        /// </summary>
        public VehiclesUITableViewDelegate(VehiclePageViewModel viewModel = null)
        {
            _ViewModel = viewModel;
        }

        public override async void RowSelected(UITableView tableView, NSIndexPath indexPath)
        {
            var g = _ViewModel.GroupedData.ElementAt((int)indexPath.Section);

            _Vehicle = g.ElementAt((int)indexPath.Row);

            await _ViewModel.GoToVehicleAsync(_Vehicle);
        }

        public override UIContextMenuConfiguration GetContextMenuConfiguration(UITableView tableView, NSIndexPath indexPath, CoreGraphics.CGPoint point)
        {
            if (Constants.iOSVersionNo >= 15)
            {
                var g = _ViewModel.GroupedData.ElementAt((int)indexPath.Section);

                _Vehicle = g.ElementAt((int)indexPath.Row);

                // Falls back to "Name" when the looked-up vehicle is null; the empty handler makes
                // this entry do nothing when chosen.
                var close = UIAction.Create(_Vehicle?.Name ?? "Name", UIImage.GetSystemImage("xmark"), null, x => { });

                close.ContextImagePlacement = UIMenuElementImagePlacement.BlockUntilRealized;

                var edit = UIAction.Create("Edit", UIImage.GetSystemImage("square.and.pencil"),null ,async close =>
                {
                    await ShellNavigation.GoToAsync($"{PagesUriPaths.VehicleDataEditorView}?editMode={ModeType.EditVehicle}", _Vehicle);
                });

                edit.ContextImagePlacement = UIMenuElementImagePlacement.BlockUntilRealized;

                var add = UIAction.Create("add", UIImage.GetSystemImage("plus.square"),null, async close =>
                {
                    await ShellNavigation.GoToAsync($"{PagesUriPaths.VehicleDataEditorView}?editMode={ModeType.AddVehicle}");
                });

                add.ContextImagePlacement = UIMenuElementImagePlacement.BlockUntilRealized;

                var menu = UIMenu.Create("", new[] { close, edit, add });

                UIContextMenuActionProvider actionProvider = suggestedActions => menu;

                return UIContextMenuConfiguration.Create(null, actionProvider);
            }
            else
            {
                return null;
            }
        }
    }
}
