/*
 * Supplies the context menu and the preview tap for a table of supporting documents held by a
 * SupportingDocumentsViewModel. Asking for a row's menu stores that row's document in _Document.
 * The Share, Open and Delete actions and the preview tap read that field when they run, not a
 * copy, and pass it to DocumentShare, DocumentSelected or DocumentDelete. Exceptions from opening
 * and sharing are caught and only written to debug output.
 */
using System;
using Foundation;
using UIKit;
using Jalvelix.IContracts;
using Jalvelix.ViewModels;
using System.Diagnostics;
using Jalvelix.Models;

namespace Jalvelix.iOS.Delegates
{
    public class SupportingDocumentsUITableViewDelegate : UITableViewDelegate
    {
        //---------------
        // properties
        //---------------

        SupportingDocumentsViewModel _ViewModel;

        /// <summary>
        /// Document of the row whose context menu was requested last; null until
        /// GetContextMenuConfiguration first runs.
        /// </summary>
        DocumentItem _Document;
        /// <summary>
        /// The view model may be left null; the preview and action handlers then do nothing, but
        /// building a menu needs it set.
        /// </summary>
        public SupportingDocumentsUITableViewDelegate(SupportingDocumentsViewModel viewModel = null)
        {
            _ViewModel = viewModel;
        }

        /// <summary>
        /// Tapping the menu preview opens the stored document the same way the Open action does.
        /// This is async void, so exceptions are caught here and never reach UIKit.
        /// </summary>
        public override async void WillPerformPreviewAction(UITableView tableView, UIContextMenuConfiguration configuration, IUIContextMenuInteractionCommitAnimating animator)
        {
            if (_Document != null && _ViewModel != null)
            {
                try
                {
                    await _ViewModel.DocumentSelected(_Document);
                }
                catch (Exception e)
                {
                    Debug.WriteLine("er1");
                }
            }
            return;
        }

        [Foundation.Export("tableView:contextMenuConfigurationForItemAtIndexPath:point:")]
        public override UIContextMenuConfiguration GetContextMenuConfiguration(UITableView tableView, NSIndexPath indexPath, CoreGraphics.CGPoint point)
        {
            if (tableView == null)
            {
                return null;
            }

            // The row indexes straight into SupportingDocuments, so it must lie within that list.
            _Document = _ViewModel.SupportingDocuments[indexPath.Row];

            // UIKit calls this provider when it shows the menu, and a fresh set of three actions
            // is built on each call.
            UIContextMenuActionProvider imageFunc = (UIMenuElement[] suggestedActions) =>
            {
                async void ShareFunc(UIAction shareAction)
                {
                    if (_Document != null && _ViewModel != null)
                    {
                        try
                        {
                            await _ViewModel.DocumentShare(_Document);
                        }
                        catch (Exception e)
                        {
                            Debug.WriteLine("er1");
                        }
                    }
                }

                // Waits for the Yes/No alert and deletes only on Yes, passing the captured row
                // index along with the document.
                async void DeleteFunc(UIAction shareAction)
                {
                    var yes = await PageDialog.DisplayAlertAsync("", "Do you really want to delete the imported document (" + _Document.FileName + ")?", "Yes", "No");
                    if (yes)
                    {
                        _ViewModel.DocumentDelete(_Document, indexPath.Row);
                    }
                }

                var _ActionShare = UIAction.Create("Share", UIImage.FromBundle("OpenFile"), null, ShareFunc);
                var _OpenAction = UIAction.Create("Open", UIImage.FromBundle("OpenFile"), null, async (UIAction openAction) =>
                {
                    if (_Document != null && _ViewModel != null)
                    {
                        try
                        {
                            await _ViewModel.DocumentSelected(_Document);
                        }
                        catch (Exception e)
                        {
                            Debug.WriteLine("er1");
                        }
                    }
                });

                var destructiveAttributes = UIMenuElementAttributes.Destructive;

                var _DeleteAction = UIAction.Create("Delete", UIImage.FromBundle("DeleteImg"), null, DeleteFunc);
                // Gives Delete the destructive style in the menu.
                _DeleteAction.Attributes = destructiveAttributes;

                var proposedElements = new UIMenuElement[] {
                _ActionShare,
                _OpenAction,
                _DeleteAction
            };

                // The title shows the zero-based row, so row 2 gives "Document 2".
                return UIMenu.Create("Document " + indexPath.Row.ToString(), proposedElements);
            };

            // The index path serves as the menu identifier. With a null preview provider, the
            // system supplies the preview.
            var config = UIContextMenuConfiguration.Create(indexPath,
                null,
                imageFunc);

            return config;
        } // GetContextMenuConfiguration
    }
}
