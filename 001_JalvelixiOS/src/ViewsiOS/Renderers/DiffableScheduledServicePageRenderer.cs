/*
 * Renders a scheduled-services page as a grid built on a UICollectionView with a compositional
 * layout and a diffable data source. The data source's ScheduledServiceCoverItem values come from
 * a shared ScheduledServiceCollectionController. OnElementChanged moves event subscriptions to the
 * page's view model. ViewDidLoad adds the add button, then builds the collection view and its data
 * source in that order. ViewWillAppear waits for pending media changes, builds the cover items
 * through Task.Run and applies them as a snapshot. Cell configuration fills each cell from its
 * item and routes taps to the controller's OnSelected callback, which reconfigures that item. The
 * add button checks connectivity before presenting a form for a new service.
 */
using CoreGraphics;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UIKit;
using Jalvelix;
using Jalvelix.Controls;
using Jalvelix.Globalization;
using Jalvelix.iOS.Controls;
using Jalvelix.iOS.Extensions;
using Jalvelix.iOS.ViewControllers;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Providers;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using static Jalvelix.iOS.ViewControllers.ScheduledServiceCollectionController;

namespace Jalvelix.iOS.Renderers
{
    public class DiffableScheduledServicePageRenderer : PageRenderer
    {
        private DiffableScheduledServiceViewModel _viewModel = null;
        /// <summary>
        /// Also serves as the collection view's delegate, and supplies VisibleItems for matching
        /// changed ids, ItemCollection[0] for snapshots and cell lookups, and OnSelected for taps.
        /// </summary>
        public ScheduledServiceCollectionController _ContainersController = new ScheduledServiceCollectionController();
        /// <summary>
        /// Built in ConfigureDataSource from collectionView, so it stays null until ViewDidLoad has
        /// run ConfigureHierarchy and then ConfigureDataSource.
        /// </summary>
        public UICollectionViewDiffableDataSource<Section, ScheduledServiceCoverItem> dataSource;
        UICollectionView collectionView;
        NSLayoutConstraint _CoverImageWidthConstraint;
        private UIViewController _filterViewController;

        private UILabel _MessageLabel;

        /// <summary>
        /// Set to true by OnElementChanged once a matching view model is found; while it is false,
        /// ViewDidLayoutSubviews recomputes cell size and spacing, and ViewDidLoad copies its value
        /// into CanSelect.
        /// </summary>
        private bool _CanOpenBottomSheet;
        public bool CanOpenBottomSheet
        {
            set
            {
                _CanOpenBottomSheet = value;
            }
        }

        public DiffableScheduledServicePage Element { get; }

        private CGSize _CellSize;
        public CGSize CellSize
        {
            set
            {
                _CellSize = value;
            }
        }

        /// <summary>
        /// Fits as many 300-point columns as the width allows and splits the leftover into count +
        /// 1 equal gaps. Example: width 700 gives count 2 and margin (700 − 600) / 3 ≈ 33.3, which
        /// is kept. Width 620 gives about 6.7, so the width is retaken as bounds.Right − 30 and
        /// both values are recomputed. Under 300 points count is 0 and the margin is the whole
        /// width.
        /// </summary>
        public override void ViewDidLayoutSubviews()
        {
            base.ViewDidLayoutSubviews();


            // These bounds are used only when the page reports no width.
            var bounds = View.Subviews[0].Bounds;

            if (!_CanOpenBottomSheet)
            {
                float width = 300;
                if (Element.Width > 0)
                    width = (float)Element.Width;
                else
                    width = (float)(bounds.Right - UIApplication.SharedApplication.GetSafeAreaInsets().Right - 20);
                int count = (int)Math.Floor(width / 300);
                var margin = (width - (300 * count)) / (count + 1);
                if (margin < 15)
                {
                    width = (float)(bounds.Right - 30);
                    count = (int)Math.Floor(width / 300);
                    margin = (width - (300 * count)) / (count + 1);
                }
                // The cell size stays fixed at 300 × 355 whatever the width; only the margin
                // varies, and it is shared through the controller's static Spacing.
                _CellSize = new CGSize(300, 355);
                ScheduledServiceCollectionController.Spacing = margin;
            }
        }

        /// <summary>
        /// Refreshes visible cells for services that gained media. It returns early when
        /// _CoverImageWidthConstraint is null, when no change is an addition, or when none of the
        /// changed ids is in the controller's _ChangedMedia.
        /// </summary>
        private async void ViewModel_CellItemChanged(object sender, List<ChangedMediaItem> e)
        {
            if (_CoverImageWidthConstraint == null)
                return;

            if (!e.Any(x => x.Type == ChangeType.Added))
                return;

            if (e.TrueForAll(x => !_ContainersController._ChangedMedia.Contains(x.ScheduledServiceId)))
                return;

            // This query is deferred, so it runs over e again on each Contains call in the loop
            // below.
            var _ChangedMedia = e.Where(x => x.Type == ChangeType.Added).Select(x => x.ScheduledServiceId);

            await Task.Delay(100);

            // Row i is taken to show both VisibleItems[i] and ItemList[i] of the first collection;
            // the visible cell whose row equals i is reconfigured with that item, and the section
            // is not checked.
            for (int i = 0; i < _ContainersController.VisibleItems.Count; i++)
            {
                var collectionItem = _ContainersController.VisibleItems[i];
                if (_ChangedMedia.Contains(collectionItem.Id))
                {
                    foreach (var cell in collectionView.VisibleCells)
                    {
                        var cellIndex = collectionView.IndexPathForCell(cell);
                        if (cellIndex.Row == i)
                        {
                            ConfigurePhotoAsync(cell, cellIndex, _ContainersController.ItemCollection[0].ItemList[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// While _CanOpenBottomSheet is false, the next ViewDidLayoutSubviews replaces this 320 ×
        /// 405 size with 300 × 355.
        /// </summary>
        public override void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
        {
            base.ViewWillTransitionToSize(toSize, coordinator);
            CellSize = new CGSize(320, 405);
        }

        /// <summary>
        /// Unsubscribes from the old view model first, so handlers are not attached twice and the
        /// old view model no longer reaches this renderer.
        /// </summary>
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.ScheduledServiceDataChanged -= ViewModel_ScheduledServiceDataChanged;
                _viewModel.CellItemChanged -= ViewModel_CellItemChanged;
                _viewModel.RerenderRequested -= ViewModelOnRerenderRequested;
                _viewModel = null;
            }

            if (e.NewElement != null)
            {
                // The cast uses as, so a BindingContext of another type leaves _viewModel null,
                // attaches no handlers and leaves _CanOpenBottomSheet unchanged.
                _viewModel = ((DiffableScheduledServicePage)e.NewElement).BindingContext as DiffableScheduledServiceViewModel;
                if (_viewModel != null)
                {
                    _viewModel.ScheduledServiceDataChanged += ViewModel_ScheduledServiceDataChanged;
                    _viewModel.CellItemChanged += ViewModel_CellItemChanged;
                    _viewModel.RerenderRequested += ViewModelOnRerenderRequested;
                    CanOpenBottomSheet = true;
                    // Runs after the handlers are attached, so any of these events it raises reach
                    // them.
                    _viewModel.ApplyMediaChanges();
                }
            }

            base.OnElementChanged(e);
        }

        /// <summary>
        /// Creates the empty-state label on the first call and reuses it afterwards; later calls
        /// only update its visibility.
        /// </summary>
        private void ViewModel_ScheduledServiceDataChanged(object sender, bool dataChanged)
        {
            if (_MessageLabel == null)
            {
                _MessageLabel = new UILabel();
                _MessageLabel.Hidden = true;
                _MessageLabel.Lines = 5;
                _MessageLabel.Text = "You can use the add button to schedule your first service for this cat.";
                _MessageLabel.LineBreakMode = UILineBreakMode.WordWrap;
                _MessageLabel.TextAlignment = UITextAlignment.Center;
                _MessageLabel.TextColor = "#9f007f".ToUIColor();
                _MessageLabel.AccessibilityLabel = ("You can use the add button to schedule your first service for this cat.");
                _MessageLabel.Font = UIFont.BoldSystemFontOfSize(24);
                _MessageLabel.TranslatesAutoresizingMaskIntoConstraints = false;

                View.AddSubview(_MessageLabel);

                NSLayoutConstraint.ActivateConstraints(new[]
                {
                _MessageLabel.TopAnchor.ConstraintEqualTo(View.TopAnchor, 0),
                _MessageLabel.CenterXAnchor.ConstraintEqualTo(View.CenterXAnchor, 0),
                _MessageLabel.WidthAnchor.ConstraintLessThanOrEqualTo(View.WidthAnchor, 0.9f),
                _MessageLabel.WidthAnchor.ConstraintGreaterThanOrEqualTo(View.WidthAnchor, 0.5f),
            });
            }
            // The label shows when Cat or its ScheduledServices is null or the count is 0, because
            // a null left side makes the lifted comparison false.
            _MessageLabel.Hidden = _viewModel.Cat?.ScheduledServices?.Count > 0;
        }

        /// <summary>
        /// Autoresizing masks are off, so only the four edge constraints below size the collection
        /// view.
        /// </summary>
        void ConfigureHierarchy()
        {
            // The section provider runs at layout time, so it reads Element.Width and the
            // container size current at each layout, not their values at creation.
            collectionView = new UICollectionView(View.Bounds, new UICollectionViewCompositionalLayout((sectionIndex, env) =>
            {
                
                var itemSize = NSCollectionLayoutSize.Create(NSCollectionLayoutDimension.CreateFractionalWidth(1), NSCollectionLayoutDimension.CreateFractionalHeight(1));
                var item = NSCollectionLayoutItem.Create(itemSize);

                var groupSize = NSCollectionLayoutSize.Create(NSCollectionLayoutDimension.CreateFractionalWidth(1), NSCollectionLayoutDimension.CreateFractionalHeight(1));
                // One item per group; the item and the group each take the full fractional width
                // and height of their container.
                var group = NSCollectionLayoutGroup.CreateHorizontal(groupSize, item, 1);

                var section = NSCollectionLayoutSection.Create(group);
                if (section != null)
                {
                    float width = 300;
                    if (Element.Width > 0)
                        width = (float)Element.Width;
                    else
                        width = (float)(env.Container.ContentSize.Width - UIApplication.SharedApplication.GetSafeAreaInsets().Right - 20);
                    // Same column and margin arithmetic as ViewDidLayoutSubviews, but the fallback
                    // width comes from the layout environment's content size.
                    int count = (int)Math.Floor(width / 300);
                    var margin = (width - (300 * count)) / (count + 1);
                    if (margin < 15)
                    {
                        width = (float)(env.Container.ContentSize.Width - 30);
                        count = (int)Math.Floor(width / 300);
                        margin = (width - (300 * count)) / (count + 1);
                    }
                    group.InterItemSpacing = NSCollectionLayoutSpacing.CreateFixedSpacing(margin);
                }

                return section;
            }));

            collectionView.DataSource = dataSource;
            collectionView.Delegate = _ContainersController;

            collectionView.BackgroundColor = UIColor.White;
            View.AddSubview(collectionView);

            this.collectionView.TranslatesAutoresizingMaskIntoConstraints = false;
            NSLayoutConstraint.ActivateConstraints(new[]
            {
                this.collectionView.TopAnchor.ConstraintEqualTo(this.View.TopAnchor, 0.0f),
                this.View.TrailingAnchor.ConstraintEqualTo(this.collectionView.TrailingAnchor),
                this.collectionView.LeadingAnchor.ConstraintEqualTo(this.View.LeadingAnchor),
                this.collectionView.BottomAnchor.ConstraintEqualTo(this.View.BottomAnchor),
            });
        }

        /// <summary>
        /// Fills the cell from its item synchronously and ignores a null cell; the two casts throw
        /// if either argument is of another type.
        /// </summary>
        void ConfigurePhotoAsync(UICollectionViewCell cell, NSIndexPath index, NSObject item)
        {
            if (cell == null)
            {
                return;
            }
            var contentCell = (ScheduledServiceCollectionViewCell)cell;
            var photoItem = (ScheduledServiceCollectionController.ScheduledServiceCoverItem)item;
            contentCell.ImageView.Source = photoItem.PhotoUrl;
            contentCell.TitleLabel.Text = photoItem.Title;
            contentCell.DateLabel.Text = photoItem.DateRange;
            contentCell.MenuButton.ImageView.TintColor = _ContainersController.IconColor;
            contentCell.MenuButton.AccessibilityLabel = photoItem.ScheduledService.Name;
            contentCell.MenuButton.AccessibilityHint = Translate.Get("A57");
            // The spoken label joins DisplayTitle, the H03 text when a photo URL exists, and
            // SubText, separated by spaces.
            contentCell.AccessibilityLabel = (photoItem.DisplayTitle + " " + (photoItem.PhotoUrl != null ? (Translate.Get("H03") + " ") : "") + photoItem.SubText);
            // Reaches the owner button by a fixed path through the subviews, so it depends on the
            // cell's view order; a different order breaks the indexing or the cast.
            UIButton button = (UIButton)contentCell.Subviews[0].Subviews[7].Subviews[3];
            button.Frame = new CGRect(button.Frame.X, button.Frame.Y, 30, 30);
            button.SetNeedsLayout();
            // Only the first owner's colour and initials are used; with no owners, the button
            // keeps the tint and title it already had, which on a reused cell come from its
            // previous item.
            if (photoItem.ScheduledService.Owners.Count > 0)
            {
                button.TintColor = Color.FromHex(UserUtilities.GetUserColor(photoItem.ScheduledService.Owners.FirstOrDefault().PersonId)).ToUIColor();
                button.SetTitle(photoItem.ScheduledService.Owners.FirstOrDefault().Person.Initials, UIControlState.Normal);
            }
            button.TitleLabel.TextColor = UIColor.White;
            button.Hidden = !Element.ShowOwner;

            // An item whose service has the empty Guid shows no menu button.
            contentCell.MenuButton.Hidden = photoItem.ScheduledService.Id == Guid.Empty;
            // Drops the earlier recognizer before adding a new one, because reconfigured or reused
            // cells would otherwise gain another recognizer on each pass.
            if (contentCell.MenuTapGesture != null)
                contentCell.RemoveGestureRecognizer(contentCell.MenuTapGesture);
            contentCell.MenuButton.RemoveTarget(null, null, UIControlEvent.TouchUpInside);
            // The tap and the menu button both report the row captured from index when this cell
            // was configured.
            contentCell.MenuTapGesture = new UITapGestureRecognizer((tap) =>
            {
                _ContainersController.OnSelected?.Invoke(index.Row);
            });
            contentCell.AddGestureRecognizer(contentCell.MenuTapGesture);
            contentCell.MenuButton.TouchUpInside += (s, e) =>
            {
                _ContainersController.OnSelected?.Invoke(index.Row);
            };
        }

        /// <summary>
        /// Must follow ConfigureHierarchy, because the data source is bound to collectionView. The
        /// registration is created once here and reused by the provider for each dequeue, and each
        /// dequeued cell is configured through ConfigurePhotoAsync.
        /// </summary>
        void ConfigureDataSource()
        {
            var _CellRegistration = UICollectionViewCellRegistration.GetRegistration(typeof(ScheduledServiceCollectionViewCell), new UICollectionViewCellRegistrationConfigurationHandler((cell, index, item) =>
            {
                ConfigurePhotoAsync(cell, index, item);
            }));

            var itemProvider = new UICollectionViewDiffableDataSourceCellProvider((view, indexPath, item) =>
            {
                return collectionView.DequeueConfiguredReusableCell(_CellRegistration, indexPath, item);
            });

            dataSource = new UICollectionViewDiffableDataSource<Section, ScheduledServiceCoverItem>(collectionView, itemProvider);
        }

        /// <summary>
        /// Does nothing until the collection view exists. It first applies an empty snapshot
        /// without animation, clearing all items, then applies the first ItemCollection entry to
        /// Section.Main with animation.
        /// </summary>
        public void ApplySnapshot()
        {
            if (collectionView != null)
            {
                var snapshot = new NSDiffableDataSourceSnapshot<Section, ScheduledServiceCoverItem>();
                dataSource.ApplySnapshot(snapshot, false);
                dataSource.ApplySnapshot(_ContainersController.ItemCollection[0], Section.Main, true);
            }
        }

        /// <summary>
        /// CanSelect takes the flag's value at this moment only; later changes are not copied.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            var rightBarButtonItem = new UIBarButtonItem(UIBarButtonSystemItem.Add);
            rightBarButtonItem.TintColor = UIColor.White;
            rightBarButtonItem.Clicked += AddTapped;
            NavigationItem.RightBarButtonItem = rightBarButtonItem;
            
            ConfigureHierarchy();
            ConfigureDataSource();
            _ContainersController.CanSelect = _CanOpenBottomSheet;
            UICollectionController.Vc = this;
        }

        public async override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);

            // Reassigned on each appearance; a selected row reconfigures its item in the current
            // snapshot without animation, so the data source configures that cell again.
            _ContainersController.OnSelected = (row) =>
            {
                var snapshot = dataSource.Snapshot;
                snapshot.ReconfigureItems(new ScheduledServiceCoverItem[] { _ContainersController.ItemCollection[0].ItemList[row] });
                dataSource.ApplySnapshot(snapshot, false);
            };
            
            // Waits for pending media changes so the cover items are built from their result.
            if (_viewModel.ProcessingMediaChanges)
            {
                await _viewModel.MediaChangesTask;
            }
            _ContainersController.VisibleItems = await Task.Run(() => _viewModel.CovertToScheduledServiceCoverItems());
            ApplySnapshot();
            // A pending navigation request is carried out once the items are shown.
            if (_viewModel.NavigationParameters != null)
            {
                var e = EventArgs.Empty;
                MediaTapped(this, e);
            }
        }

        async void MediaTapped(object sender, EventArgs args)
        {
            // Navigates only when NavigationParameters is set.
            if (_viewModel.NavigationParameters != null)
            {
                await _viewModel.GoToMediaPageAndRemoveNavigation();
            }
        }

        /// <summary>
        /// Waits for pending media changes, then sets NavigationParameters to the current Cat, so
        /// the following MediaTapped call navigates.
        /// </summary>
        async void ViewModelOnRerenderRequested(object sender, EventArgs args)
        {
            if (_viewModel.ProcessingMediaChanges)
            {
                await _viewModel.MediaChangesTask;
            }
            _viewModel.NavigationParameters = new[] { (object)_viewModel.Cat };

            MediaTapped(this, null);
        }

        /// <summary>
        /// Runs a connectivity check only when the network is up but the database is offline.
        /// Declining either prompt ends the method; accepting the first rechecks availability
        /// behind a loading indicator. Every path out calls EndDriving, including after the add
        /// form is presented as a form sheet.
        /// </summary>
        async void AddTapped(object sender, EventArgs args)
        {
            if (TravelUtility.IsNetworkUpButDatabaseIsOffline)
            {
                var _Connected = await _viewModel.UserDialogs.ShowOkCancel("You're currently online but the database is offline. It is strongly recommended to sync before making any changes. Would you like to sync now?", "Warning", "Yes", "No");
                if (_Connected)
                {
                    _viewModel.UserDialogs.ShowLoading(Translate.Get("A62"), MaskType.Black);
                    var _DataConnected = await TravelUtility.IsNetworkAndDatabaseAvailable();
                    _viewModel.UserDialogs.HideLoading();
                    if (!_DataConnected)
                    {
                        // A second prompt lets the user go ahead while the database is still
                        // unavailable.
                        _Connected = await _viewModel.UserDialogs.ShowOkCancel("The database is still offline, would you still like to proceed?", "Warning", "Yes", "No");
                        if (!_Connected)
                        {
                            DependencyService.Get<ICARApp>().EndDriving();
                            return;
                        }
                    }
                }
                else {
                    DependencyService.Get<ICARApp>().EndDriving();
                    return;
                }
            }
            UIViewController addChangeController = new AddNewScheduledServiceViewController(_viewModel)
            {
                ModalPresentationStyle = UIModalPresentationStyle.FormSheet
            };
            PresentViewController(addChangeController, true, null);
            DependencyService.Get<ICARApp>().EndDriving();
        }

        /// <summary>
        /// Same steps as ViewModelOnRerenderRequested.
        /// </summary>
        async void PhotosTapped(object sender, EventArgs args)
        {
            if (_viewModel.ProcessingMediaChanges)
            {
                await _viewModel.MediaChangesTask;
            }
            _viewModel.NavigationParameters = new[] { (object)_viewModel.Cat };

            MediaTapped(this, null);
        }
    }
}
