/*
 * Displays a vehicle's photo items in a two-column collection view backed by a diffable data
 * source, and keeps it in step with change events from the page's view model. On load, a block
 * queued to the main thread takes the view model from the page's binding context and builds the
 * collection controller once, awaiting its media collection. It then creates the collection view,
 * the data source and the first snapshot, in that order, because each step uses a field the step
 * before it sets. Change events edit the controller's photoItems list and the current snapshot
 * together, so a later full rebuild matches what is shown. Layout passes resize the collection
 * view and recompute CellSize, and each appearance restyles the buttons in the page's sort and
 * search controls.
 */
using Foundation;
using System;
using System.Linq;
using UIKit;
using Xamarin.Forms;
using Jalvelix.Pages;
using Xamarin.Forms.Platform.iOS;
using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.iOS.Cells;
using static Jalvelix.iOS.Controllers.VehicleCollectionController;
using Jalvelix.iOS.Controllers;
using CoreGraphics;
using System.Collections.Generic;
using Jalvelix.DependanceModels;
using Jalvelix.iOS.Photos;

namespace Jalvelix.iOS.Renderers
{
    public class GaragePageRenderer : PageRenderer
    {
        private readonly UISearchController _SearchBarController = null;

        /// <summary>
        /// Set from the page's BindingContext inside the deferred ViewDidLoad block, so it is null
        /// until that block has run.
        /// </summary>
        VehiclePageViewModel _ViewModel = null;

        #region VARIABLES // GLOBAL
        /// <summary>
        /// Owns the photoItems list that every snapshot is built from; list edits must be paired
        /// with matching snapshot edits.
        /// </summary>
        public VehicleCollectionController _VehicleController = null;
        /// <summary>
        /// Has one section, Section.main, and PhotoItem identifiers; it is created in
        /// ConfigureDataSource and cannot be used before it.
        /// </summary>
        public UICollectionViewDiffableDataSource<Section, PhotoItem> dataSource;
        UICollectionView collectionView;
        UILabel _MessageLabel;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Hides the base Element so the renderer can reach GaragePage members without casting each
        /// time.
        /// </summary>
        public new Jalvelix.Pages.GaragePage Element => base.Element as Jalvelix.Pages.GaragePage;
        private NSCache ImageCache { set; get; }
        private UIImage CachedPlaceHolderImage { set; get; }
        /// <summary>
        /// Half the collection width minus 8, with a fixed height of 80; a 390-point-wide view
        /// gives 390 / 2 - 8 = 187 by 80.
        /// </summary>
        public CGSize CellSize { set; get; }
        #endregion

        // Method from PageRenderer
        public override void ViewDidLayoutSubviews()
        {
            base.ViewDidLayoutSubviews();

            // The collection view is built in the block ViewDidLoad queues to the main thread, so
            // early layout passes can run while it is still null.
            if (collectionView != null)
            {
                collectionView.Frame = View.Bounds;

                CellSize = new CGSize(((collectionView.Frame.Width / 2) - 8), 80);
            }
        }

        // Method from PageRenderer
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
        }

        /// <summary>
        /// A change entry whose Changed flag is true replaces its matching photo item and
        /// reconfigures it. An entry whose flag is false removes that item. Ids with no matching
        /// item are skipped, and an empty list applies nothing. Any exception is caught and
        /// discarded.
        /// </summary>
        private async void ViewModel_CellItemChanged(object sender, List<ChangedMediaItem> e)
        {
            try
            {
                if (e.Count > 0)
                {
                    var _ChangedMedia = e.Where(x => x.Changed == true).Select(x => x._ItemId);
                    var _DeletedMedia = e.Where(x => x.Changed == false).Select(x => x._ItemId);

                    // Works on the snapshot currently shown, so items this event does not touch
                    // keep their place.
                    NSDiffableDataSourceSnapshot<Section, PhotoItem> snapshot = dataSource.Snapshot;

                    foreach (var itemId in _ChangedMedia)
                    {
                        var _ExistingPhotoItem = _VehicleController.photoItems.FirstOrDefault(x => x._ItemId == itemId);

                        if (_ExistingPhotoItem != null)
                        {
                            int index = _VehicleController.photoItems.IndexOf(_ExistingPhotoItem);

                            if (index >= 0)
                            {
                                // Builds the replacement from the change entry while reusing the
                                // existing item's Image, so the cell does not lose its picture.
                                _VehicleController.photoItems[index] = new PhotoItem(e.FirstOrDefault(x => x._ItemId == itemId), _ExistingPhotoItem.Image);

                                // Reconfiguring asks the data source to run the cell registration
                                // handler again for this item rather than delete it and insert it
                                // again.
                                snapshot.ReconfigureItems(new PhotoItem[] { _VehicleController.photoItems[index] });
                            }
                        }
                    }

                    foreach (var itemId in _DeletedMedia)
                    {
                        var _DeletedPhotoItem = _VehicleController.photoItems.FirstOrDefault(x => x._ItemId == itemId);

                        if (_DeletedPhotoItem != null)
                        {
                            // Removing from both the list and the snapshot keeps a later
                            // ApplySnapshot rebuild from bringing the deleted item back.
                            _VehicleController.photoItems.Remove(_DeletedPhotoItem);

                            snapshot.DeleteItems(new PhotoItem[] { _DeletedPhotoItem });
                        }
                    }

                    // All edits are applied in one animated pass after both loops have finished.
                    await dataSource.ApplySnapshotAsync(snapshot, true);
                }
            }
            catch (Exception ex) { }
        }

        #region VEHICLE Collection CONFIGURATION

        /// <summary>
        /// Configure hierarchy - Configure vehicle Collection view hierarchy
        /// </summary>
        private void ConfigureHierarchy()
        {
            // Each section lays out horizontal groups of two items, a fractional width of 0.5 and
            // a fractional height of 0.45, with 10 points between items and between groups.
            // Sections have a 10-point inset at the top and on both sides, and none at the bottom.
            collectionView = new UICollectionView(View.Bounds, new UICollectionViewCompositionalLayout((sectionIndex, layoutEnvironment) =>
            {
                NSCollectionLayoutDimension itemWidth = NSCollectionLayoutDimension.CreateFractionalWidth(0.5f);
                NSCollectionLayoutDimension itemHeight = NSCollectionLayoutDimension.CreateFractionalHeight(0.45f);

                NSCollectionLayoutSize itemSize = NSCollectionLayoutSize.Create(
                    itemWidth,
                    itemHeight);

                NSCollectionLayoutSize groupSize = NSCollectionLayoutSize.Create(
                    itemWidth,
                    itemHeight);

                NSCollectionLayoutGroup group = NSCollectionLayoutGroup.CreateHorizontal(groupSize, NSCollectionLayoutItem.Create(itemSize), 2);
                group.InterItemSpacing = NSCollectionLayoutSpacing.CreateFixed(10);

                NSCollectionLayoutSection section = NSCollectionLayoutSection.Create(group);
                section.InterGroupSpacing = 10;
                section.ContentInsets = new NSDirectionalEdgeInsets(10, 10, 0, 10);

                return section;
            }));
            collectionView.BackgroundColor = UIColor.SystemBackgroundColor;
            // The flexible masks let the view follow size changes; ViewDidLayoutSubviews also
            // resets its frame to the view's bounds.
            collectionView.AutoresizingMask = UIViewAutoresizing.FlexibleHeight | UIViewAutoresizing.FlexibleWidth;

            View.AddSubview(collectionView);

            // The label gets a 200 by 44 frame and blue text here.
            _MessageLabel = new UILabel();

            _MessageLabel.Frame = new CoreGraphics.CGRect(0, 0, 200, 44);
            _MessageLabel.TextColor = UIColor.Blue;
        }

        /// <summary>
        /// Configure dataSource - create the source of truth for the photo data
        /// </summary>
        private void ConfigureDataSource()
        {
            // The handler queues ApplyItem to the main thread and skips cells that are not
            // VehicleCell; a non-PhotoItem item reaches ApplyItem as null.
            var _CellRegistration = UICollectionViewCellRegistration.GetRegistration(typeof(VehicleCell), (UICollectionViewCell cell, NSIndexPath index, NSObject item) =>
            {
                BeginInvokeOnMainThread(async () =>
                {
                    var newCell = cell as VehicleCell;
                    var photoItem = item as PhotoItem;

                    if (newCell != null)
                    {
                        newCell.ApplyItem(photoItem);
                    }
                });
            });

            // Every cell comes from the registration above; if dequeuing throws, the provider
            // returns null.
            dataSource = new UICollectionViewDiffableDataSource<Section, PhotoItem>(collectionView, (UICollectionView collectionView, NSIndexPath indexPath, NSObject item) =>
            {
                try
                {
                    // Send intent to get back the cached cell or a new cell
                    return collectionView.DequeueConfiguredReusableCell(_CellRegistration, indexPath, item);
                }
                catch (Exception ex) { }

                return null;
            });
        }

        /// <summary>
        /// Apply snapshot - Apply the snapshot to the diffable data source.
        /// </summary>
        public void ApplySnapshot()
        {
            try
            {
                // Builds a fresh snapshot of the single main section, holding every photoItems
                // entry in list order, and replaces whatever is currently shown.
                NSDiffableDataSourceSnapshot<Section, PhotoItem> snapShot = new NSDiffableDataSourceSnapshot<Section, PhotoItem>();
                snapShot.AppendSections(new[] { Section.main });

                snapShot.AppendItems(_VehicleController.photoItems.ToArray());
                dataSource.ApplySnapshot(snapShot, true);
            }
            catch (Exception ex) { }
        }
        #endregion

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // The setup runs in a block queued to the main thread, so ViewDidLoad returns before
            // the controller, the views and the data source exist.
            BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    RestorationIdentifier = "GaragePageRenderer";

                    NavigationController.NavigationBar.Hidden = true;

                    _ViewModel = Element.BindingContext as VehiclePageViewModel;

                    ForceTouchGestureRecognizer forceTouchGesture = new ForceTouchGestureRecognizer(Element);
                    View.AddGestureRecognizer(forceTouchGesture);
                    C4iOSMethods.Vibrate();

                    // The controller is created only once, and its collection is awaited before
                    // ApplySnapshot reads photoItems.
                    if (_VehicleController == null)
                    {
                        _VehicleController = new VehicleCollectionController(_ViewModel._Vehicle, _ViewModel.jalvelixDictionary);
                        await _VehicleController.CreateMediaItemCollection();
                    }

                    ConfigureHierarchy();

                    ConfigureDataSource();

                    ApplySnapshot();

                    // The subscription comes last because the handler uses dataSource and
                    // _VehicleController, which must already be set.
                    _ViewModel.CellItemChanged += ViewModel_CellItemChanged;
                }
                catch (Exception ex) { }
            });
        }

        public override async void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);

            // Because the setup is deferred, this can run before _ViewModel is assigned; the null
            // check then skips the background and the term-type load.
            if (_ViewModel?._Vehicle != null)
            {
                App.AssignBackGroundImage(View);

                NavigationController.NavigationBar.Hidden = true;

                await _ViewModel.LoadTermTypes();
            }
        }

        // Method from PageRenderer
        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);

            ConfigureSearchBarStyle();
        }

        // Method from PageRenderer
        public override void WillMoveToParentViewController(UIViewController parent)
        {
            base.WillMoveToParentViewController(parent);
        }

        // Method - Configure Search Bar Style
        private void ConfigureSearchBarStyle()
        {
            try
            {
                // Finds the child whose ClassId is "SortAndSearchControls", gets its iOS renderer,
                // and gives each direct subview of exactly type UIButton a halo focus effect with
                // clipping. Subclasses of UIButton and nested buttons are not matched.
                if (((GaragePage)Element).SearchBarStackLayout.Children.Count > 0)
                {
                    VisualElement _SearchViewButtonGroupItem = ((GaragePage)Element).SearchBarStackLayout.Children.FirstOrDefault(x => x.ClassId == "SortAndSearchControls");

                    var _Controller = _SearchViewButtonGroupItem != null ? Xamarin.Forms.Platform.iOS.Platform.GetRenderer(_SearchViewButtonGroupItem) : null;

                    if (_Controller != null && _Controller.NativeView != null)
                    {
                        var _Buttons = _Controller.NativeView.Subviews;

                        foreach (var x in _Buttons)
                        {
                            if (x != null && x.GetType() != null && x.GetType() == typeof(UIKit.UIButton))
                            {
                                var _Button = (UIButton)x;

                                _Button.FocusEffect = new UIFocusHaloEffect();
                                _Button.ClipsToBounds = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Only forwards to the base class; the CellItemChanged subscription is not removed here.
        /// </summary>
        protected override void Dispose(bool disposing) { base.Dispose(disposing); }
    }
}
