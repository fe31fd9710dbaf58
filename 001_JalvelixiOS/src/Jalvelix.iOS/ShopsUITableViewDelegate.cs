/*
 * Maps table taps and context menus to shops, picking each shop from the view model's GroupedData
 * by section and then by row. A tap opens the shop's URI. On iOS 15 or later a long press shows a
 * menu with a title-only entry naming the shop, plus Edit and add entries that navigate to the
 * shop editing page in Edit or Add mode and pass the shop. Earlier versions return null, so no
 * menu appears.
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
    public class ShopsUITableViewDelegate : UITableViewDelegate
    {
        private readonly ShopsPageViewModel _ViewModel;
        /// <summary>
        /// Shared by taps and menus, and overwritten by each of them. The menu lambdas read this
        /// field when they run, so they pass the shop most recently tapped or pressed.
        /// </summary>
        private ShopItem _Shop;

        public ShopsUITableViewDelegate(ShopsPageViewModel viewModel)
        {
            _ViewModel = viewModel;
        }

        public override async void RowSelected(UITableView tableView, NSIndexPath indexPath)
        {
            _Shop = _ViewModel.GroupedData.ElementAt((int)indexPath.Section)[(int)indexPath.Row];

            await _ViewModel.OpenShopUri(_Shop);
        }

        public override UIContextMenuConfiguration GetContextMenuConfiguration(UITableView tableView, NSIndexPath indexPath, CoreGraphics.CGPoint point)
        {
            if (Constants.iOSVersionNo >= 15)
            {
                _Shop = _ViewModel.GroupedData.ElementAt((int)indexPath.Section)[(int)indexPath.Row];

                // Falls back to "Name" when the looked-up shop is null; its empty handler makes
                // this entry a label that does nothing when chosen.
                var close = UIAction.Create(_Shop?.Name ?? "Name", UIImage.GetSystemImage("xmark"), null, x => { });

                close.ContextImagePlacement = UIMenuElementImagePlacement.BlockUntilRealized;

                var edit = UIAction.Create("Edit", UIImage.GetSystemImage("square.and.pencil"), null, async close =>
                {
                    await ShellNavigation.GoToAsync($"{PagesUriPaths.EmptyShopDataEditingView}?editMode={ModeType.Edit}", _Shop);
                });

                edit.ContextImagePlacement = UIMenuElementImagePlacement.BlockUntilRealized;

                var add = UIAction.Create("add", UIImage.GetSystemImage("plus.square"), null, async close =>
                {
                    await ShellNavigation.GoToAsync($"{PagesUriPaths.EmptyShopDataEditingView}?editMode={ModeType.Add}", _Shop);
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
