/*
 * Shows a page of media items in a horizontally scrolling collection view backed by a diffable
 * data source, with a bottom toolbar and pop-up menus whose actions call view model commands.
 * OnElementChanged captures the page and its view model and subscribes to CellItemChanged, which
 * rebuilds, inserts into or deletes from the data source's snapshot. ViewDidLoad creates the
 * collection view controller and then the toolbar, and ViewWillAppear refreshes icons and
 * reselects the current media. The three toolbar buttons and the navigation item's right bar
 * buttons must exist before ViewDidLoad runs. ConfigureDataSource must run after the collection
 * view controller exists and before any snapshot is applied. Every snapshot change sets
 * SnapshotIsReloading to true and clears it in the apply callback.
 */
using Foundation;
using System;
using System.Linq;
using System.Threading.Tasks;
using UIKit;
using Jalvelix.Extensions;

namespace Jalvelix.iOS.Renderers
{
    public partial class MediaSwipePageRenderer : Xamarin.Forms.Platform.iOS.PageRenderer
    {
        /// <summary>
        /// Toolbar buttons supplied from outside through the write-only setters below;
        /// CreateTabBarMenu gives them menus and reads them without null checks, so all three must
        /// be set before ViewDidLoad.
        /// </summary>
        UIBarButtonItem _btnLove, _btnPlay, _btnFavor;
        /// <summary>
        /// Created in CreateTabBarMenu and pinned to the bottom of the view; on iPad it is also the
        /// popover source view for sheets opened by the tap gesture.
        /// </summary>
        private UIToolbar _toolbar;
        /// <summary>
        /// Taken from the page's BindingContext in OnElementChanged and stays null until then; menu
        /// actions, the close button and ViewWillAppear all read it directly.
        /// </summary>
        public Jalvelix.ViewModels.MediaSwipePageViewModel _ViewModel;
        public Jalvelix.iOS.Controllers.PhotoDetailCollectionController _PhotosController;
        /// <summary>
        /// Diffable data source keyed by PhotoItem. It is assigned only in ConfigureDataSource, and
        /// every snapshot change in this class goes through it with SnapshotIsReloading set for the
        /// duration of the apply.
        /// </summary>
        public UIKit.UICollectionViewDiffableDataSource<Section,
            Jalvelix.iOS.Controllers.PhotoDetailCollectionController.PhotoItem> dataSource;
        /// <summary>
        /// Created in ViewDidLoad; its collection view is the one the data source drives and the
        /// one ScrollToMedia scrolls.
        /// </summary>
        private Jalvelix.iOS.Controllers.MediaUICollectionViewController _mediaUICollectionViewController;
        UILabel _MessageLabel;

        public UIBarButtonItem LoveBarButtonItem { set => _btnLove = value; }
        /// <summary>
        /// This setter fills _btnFavor, which is the button that gets the neuro menu and the
        /// leftmost toolbar slot.
        /// </summary>
        public UIBarButtonItem UnLoveBarButtonItem { set => _btnFavor = value; }
        public UIBarButtonItem PlayButton { set => _btnPlay = value; }

        NSLayoutConstraint _PageViewControllerBottomConstraint;
        nfloat collectionViewHeight;
        public nfloat CollectionViewInitialHeight { set => collectionViewHeight = value; }
        private bool canOpenBottomSheet;
        /// <summary>
        /// Gates the tap gesture: while false, which is the default, a tap on the view opens
        /// nothing.
        /// </summary>
        public bool CanOpenBottomSheet { set => canOpenBottomSheet = value; }
        public Jalvelix.Pages.MediaSwipePage Element { get; private set; }
        /// <summary>
        /// Image cache keyed by an ObjectAndTag built from an item index. Each stored UIImage
        /// carries the URL it was loaded from in AccessibilityIdentifier, so an entry is reused
        /// only when that URL matches the one being requested.
        /// </summary>
        private NSCache _imageCache;
        private NSCache ImageCache { set => _imageCache = value; }
        private UIImage _cachedPlaceHolderImage;
        private UIImage CachedPlaceHolderImage { set => _cachedPlaceHolderImage = value; }

        protected override void OnElementChanged(Xamarin.Forms.Platform.iOS.VisualElementChangedEventArgs e)
        {
            // The base class must run first so the renderer is attached before the page and view
            // model are read.
            base.OnElementChanged(e);
            // Any other element type returns early and leaves the previous Element and view model
            // in place.
            var optionalStation = e.NewElement as Jalvelix.Pages.MediaSwipePage;
            if (optionalStation == null)
            {
                return;
            }
            Element = optionalStation;
            _ViewModel = Element.BindingContext as Jalvelix.ViewModels.MediaSwipePageViewModel;
            // Without a MediaSwipePageViewModel as binding context, no change events are wired,
            // and the snapshot is then changed only through ApplySnapshot.
            if (_ViewModel == null)
            {
                return;
            }
            _ViewModel.CellItemChanged += ViewModel_CellItemChanged;
        }

        /// <summary>
        /// On Change,  remove/add item to/from datasource
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewModel_CellItemChanged(object sender, System.Collections.Generic.List<Jalvelix.Models.ChangedMediaItem> e)
        {


            // Only one kind of change is handled per event, checked in the order play, add,
            // remove. For example, a list with one play entry and two add entries leads only to a
            // full rebuild through ApplySnapshot, and the add entries are not inserted one by one.
            var contexts = e.FindAll(i => i.PlaylistContext == Context.play);
            if (contexts.Count > 0)
            {
                ApplySnapshot();
            }
            else
            {
                // Adds are sorted by DestinationIndex so lower destinations go in first; entries
                // with DestinationIndex 5 and 2 are inserted in the order 2, then 5.
                contexts = e.FindAll(i => i.PlaylistContext == Context.add).OrderBy(i => i.DestinationIndex).ToList();
                if (contexts.Count > 0)
                {
                    foreach (var item in contexts)
                    {
                        var Item = new Jalvelix.iOS.Controllers.PhotoDetailCollectionController.PhotoItem
                        {
                            Media = item.MediaItem,
                            Image = item.MediaImage
                        };
                        // Each add takes a fresh snapshot from the data source and applies it
                        // before the next one, so later inserts see the items placed by earlier
                        // ones. The new PhotoItem is positioned relative to the entry's SourceItem
                        // in that snapshot.
                        dataSource.SnapshotIsReloading = true;
                        var snapshot = dataSource.Snapshot();
                        snapshot.InsertItem(Item, item.SourceItem);
                        dataSource.ApplySnapshotUsingReloadData(snapshot, () =>
                      {
                          dataSource.SnapshotIsReloading = false;
                      });
                    }
                }
                else
                {
                    contexts = e.FindAll(i => i.PlaylistContext == Context.remove);
                    if(contexts.Count > 0)
                    {
                        // Removal matches on Media.Id, so every snapshot item whose media id
                        // appears in the change list is deleted, including several items that
                        // share one id.
                        var deletedItemIds = contexts.Select(i => i.MediaItem.Id);
                        var deleditems = dataSource.Snapshot().ItemIdentifiers.Where(i => deletedItemIds.Contains(i.Media.Id));
                        dataSource.SnapshotIsReloading = true;
                        var snapshot = dataSource.Snapshot();
                        snapshot.DeleteItems(deleditems);
                        dataSource.ApplySnapshotUsingReloadData(snapshot, () =>
                        {
                            dataSource.SnapshotIsReloading = false;
                        });
                    }
                }
            }
        }
 
        /// <summary>
        /// Builds the cell registration, the data source bound to the collection view controller's
        /// collection view, the per-item snapshot handler and the supplementary view provider. The
        /// collection view controller created in ViewDidLoad must already exist.
        /// </summary>
        private void ConfigureDataSource()
        {
            // The cell's image URL comes from CollectTheFileUrl with the media type, and the same
            // URL is set on the cell before the image is assigned.
            var CellRegistration = UICollectionViewCellRegistration.GetRegistration(typeof(Jalvelix.iOS.Cells.SwipePhotoCell2), async (cell, index, item) =>
            {
                var photoItem = item as Jalvelix.iOS.Controllers.PhotoDetailCollectionController.PhotoItem;
                var SwipePhotoCell = cell as Jalvelix.iOS.Cells.SwipePhotoCell2;
                var imageUrl = photoItem.Media.SourceURL.CollectTheFileUrl(photoItem.Media.MediaType);
                try
                {
                    // A successful download sets the image and returns. Any exception from the
                    // download falls through to the default thumbnail, so the outer handler below
                    // runs only when that fallback itself throws.
                    try
                    {
                        SwipePhotoCell.ImageUrl = imageUrl;
                        SwipePhotoCell.Image = await CellExtensions.DownloadImageUIAsync(new Foundation.NSUrl(imageUrl));
                        return;
                    }
                    catch
                    {
                        SwipePhotoCell.ImageUrl = imageUrl;
                        SwipePhotoCell.Image = MediaThumbnailCache.DefaultMediaThumb();
                    }
                }
                catch
                {
                    // The outer handler first looks for a cached image at the item's Index whose
                    // stored URL equals this cell's URL. If there is none, it loads the image with
                    // UIImageLoaderHandler, tags it with the URL and caches it under the same key.
                    if (_imageCache.ObjectForKey(((ObjectAndTag)item).Index) != null && (_imageCache.ObjectForKey(((ObjectAndTag)item).Index) as UIImage).AccessibilityIdentifier == imageUrl)
                    {
                        SwipePhotoCell.Image = _imageCache.ObjectForKey(((ObjectAndTag)item).Index) as UIImage;
                        return;
                    }
                    UIImage image = null;
                    var loaderHandler = new UIImageLoaderHandler
                    {
                        SourceUri = new System.Uri(imageUrl)
                    };
                    image = await loaderHandler.LoadImageAsync();
                    SwipePhotoCell.Image = image;
                    image.AccessibilityIdentifier = imageUrl;
                    _imageCache.SetObjectforKey(image, ((ObjectAndTag)item).Index);
                    SwipePhotoCell.ImageUrl = photoItem.Media.SourceURL;
                }
            });
            // The cell provider dequeues every item through the same registration, so all cells
            // are SwipePhotoCell2.
            dataSource = new UIKit.UICollectionViewDiffableDataSource<Section,
            Jalvelix.iOS.Controllers.PhotoDetailCollectionController.PhotoItem>(_mediaUICollectionViewController._CollectionView,
            (collectionView, indexPath, item) =>
            {
                return collectionView.DequeueConfiguredReusableCell(CellRegistration, indexPath, item);
            })
            { };
            // Becomes the WillApplyTaskFor handler further down. Because it is an async lambda
            // stored in an Action, whoever invokes it does not wait for the image work, which runs
            // inside Task.Run. With no image and a keyframe other than the literal "The Generic
            // URL", a default thumbnail goes only into the local variable and m.Image stays null.
            // A video with that literal keyframe gets the default thumbnail stored on m.Image. The
            // cache-or-load branch is reached only for items that already hold an image and have a
            // different keyframe. Non-video items with the literal keyframe are left untouched.
            Action<Jalvelix.iOS.Controllers.PhotoDetailCollectionController.PhotoItem> handler = (async m =>
            {
                var MediaURL = m.Media.SourceURL.CollectTheFileUrl(m.Media.MediaType);
                UIImage image = null;
                await Task.Run(async () =>
                {
                    if (m.Image == null && m.Media.MediaKeyFrame != "The Generic URL")
                        image = MediaThumbnailCache.DefaultMediaThumb();
                    else if (m.Media.MediaType == Jalvelix.Models.MediaType.Video && m.Media.MediaKeyFrame == "The Generic URL")
                    {
                        image = MediaThumbnailCache.DefaultMediaThumb();
                        m.Image = image;
                    }
                    else if (m.Media.MediaKeyFrame != "The Generic URL")
                    {
                        // The cache key is the item's position in the current snapshot, which is
                        // the same index-based key the cell registration uses. A cached image
                        // therefore follows a position, and the URL check is what stops a moved
                        // item from picking up another item's image.
                        var index = (int)dataSource.Snapshot().IndexOfItem(m);
                        if (_imageCache.ObjectForKey(((ObjectAndTag)index)) != null && (_imageCache.ObjectForKey(((ObjectAndTag)index)) as UIImage).AccessibilityIdentifier == MediaURL)
                        {
                            var cachedImage = _imageCache.ObjectForKey(((ObjectAndTag)index)) as UIImage;
                            m.Image = cachedImage;
                        }
                        else
                        {
                            var loaderHandler = new UIImageLoaderHandler
                            {
                                SourceUri = new System.Uri(MediaURL)
                            };
                            image = await loaderHandler.LoadImageAsync();
                            m.Image = image;
                            image.AccessibilityIdentifier = MediaURL;
                            _imageCache.SetObjectforKey(image, ((ObjectAndTag)index));
                        }
                    }
                });
            });
            // Only logs how many items the data source reports before applying a snapshot.
            Action<Jalvelix.iOS.Controllers.PhotoDetailCollectionController.PhotoItem[]> countHandler = (tasks =>
            {
                System.Diagnostics.Debug.WriteLine($"tasks count {tasks.Length}");
            });
            dataSource.SnapshotHandlers.WillApplyTaskFor = handler;
            dataSource.SnapshotHandlers.WillApplyTasksCount = countHandler;
            // Headers and footers come from GetSupplimentaryView below.
            dataSource.SupplementaryViewProvider = GetSupplimentaryView;
        }
        /// <summary>
        /// Dequeues a header or footer using the reuse identifiers of HeaderCollectionReusableView
        /// and FooterCollectionReusableView, which must already be registered on the collection
        /// view. Footers are returned hidden, and any other kind returns null.
        /// </summary>
        UICollectionReusableView GetSupplimentaryView(UICollectionView collectionView, NSString kind, NSIndexPath indexPath)
        {
            UICollectionReusableView reusuableView = null;
            if (kind == UICollectionView.ElementKindSectionHeader)
            {
                var cell = collectionView.DequeueReusableSupplementaryViewOfKind(UICollectionView.ElementKindSectionHeader,
                  Jalvelix.iOS.Controllers.HeaderCollectionReusableView.HEADER_ID, indexPath);
                return cell;
            }
            else if (kind == UICollectionView.ElementKindSectionFooter)
            {
                var cell = collectionView.DequeueReusableSupplementaryViewOfKind(UICollectionView.ElementKindSectionFooter,
                Jalvelix.iOS.Controllers.FooterCollectionReusableView.FOOTER_ID, indexPath);
                cell.Hidden = true;
                return cell;
            }
            return reusuableView;
        }
        /// <summary>
        /// Replaces all content with the snapshot GenerateSnapshot builds for Section.main, using
        /// reload data rather than animated diffing; the play branch of CellItemChanged calls this.
        /// </summary>
        public void ApplySnapshot()
        {
            dataSource.SnapshotIsReloading = true;
            dataSource.ApplySnapshotUsingReloadData(dataSource.GenerateSnapshot(Section.main), () =>
            {
                dataSource.SnapshotIsReloading = false;
            });
        }
        /// <summary>
        /// The collection view controller's view is added at 20% opacity, scrolls horizontally, and
        /// is centred and top-aligned to the layout margins. Its height is 85% of the view's height
        /// on iPad and 87% elsewhere, so a 1000-point-tall view gives 850 or 870 points, at full
        /// width.
        /// </summary>
        public override void ViewDidLoad()
        {
            _mediaUICollectionViewController = new Jalvelix.iOS.Controllers.MediaUICollectionViewController();
            _mediaUICollectionViewController.View.Alpha = 0.2f;
            View.AddSubview(_mediaUICollectionViewController.View);
            View.BackgroundColor = UIColor.White;
            _mediaUICollectionViewController.View.Alpha = 0.2f;
            _mediaUICollectionViewController._FlowLayout.ScrollDirection = UICollectionViewScrollDirection.Horizontal;

            _mediaUICollectionViewController.View.TranslatesAutoresizingMaskIntoConstraints = false;

            _mediaUICollectionViewController.View.LayoutMarginsGuide.CenterXAnchor.ConstraintEqualTo(View.LayoutMarginsGuide.CenterXAnchor).Active = true;

            _mediaUICollectionViewController.View.LayoutMarginsGuide.TopAnchor.ConstraintEqualTo(View.LayoutMarginsGuide.TopAnchor).Active = true;


            if (UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad)
            {
                _mediaUICollectionViewController.View.HeightAnchor.ConstraintEqualTo(View.HeightAnchor, 0.85f).Active = true;
            }
            else
            {
                _mediaUICollectionViewController.View.HeightAnchor.ConstraintEqualTo(View.HeightAnchor, 0.87f).Active = true;
            }

            _mediaUICollectionViewController.View.WidthAnchor.ConstraintEqualTo(View.WidthAnchor, 1).Active = true;
            // The close button in the left slot hands dismissal to the view model's PopCommand.
            UIBarButtonItem closeBarButtonItem = new UIBarButtonItem(UIBarButtonSystemItem.Stop);
            closeBarButtonItem.Clicked += (s, e) =>
            {
                _ViewModel.PopCommand.Execute(null);
            };
            NavigationItem.LeftBarButtonItem = closeBarButtonItem;

            // Runs last because it needs the view, the navigation item's right bar buttons and the
            // three toolbar buttons to be in place.
            CreateTabBarMenu();
        }
        /// <summary>
        /// Creates the toolbar, installs the tap gesture and builds four menus. Most play, love and
        /// neuro actions only write a debug line. The overflow menu's entries call view model
        /// commands, which requires _ViewModel to be set by the time they are tapped.
        /// </summary>
        private void CreateTabBarMenu()
        {
            // setup toolbar
            _toolbar = new UIToolbar();
            // The gesture is added to the renderer's root view, not to the toolbar, so it reacts
            // to taps anywhere on the page.
            AddSwipeUpGesture2();

            //Creating a Play Menu
            UIMenu playMenu = UIMenu.Create(
            "",
            new[]
            {
                        UIAction.Create( "Play Once",
                        AppResources.Play1.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32, UIImageSymbolScale.Medium),
                        null,
                        c =>
                        {
                            //Context menu item 2 tapped
                            System.Diagnostics.Debug.WriteLine("Context menu item 2 tapped");
                        }),

            UIAction.Create("Play Forever",
                AppResources.Repeat.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32) ,
                null,
                c =>
                {
                    //Context menu item 3 tapped
                    System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
                }),

            UIAction.Create("360 Degree",
            AppResources.viewinvr.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
            null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            }),
             UIAction.Create("RealTime",
            AppResources.RealTime.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
                })
                 ,
             UIAction.Create("Delete Playlist",
            AppResources.tabbar_delete_thin.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            })
            });

            //Creating a Love Menu
            UIMenu loveMenu = UIMenu.Create(
            "",
            new[]
            {
                  UIAction.Create("View Love / Hate Daily Accumulator",
            AppResources.Favourite.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            }),

            UIAction.Create("Love Something New",
            AppResources.CreateLoveParcel.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            }),

            UIAction.Create("Hate Something New",
            AppResources.CreateHateParcel.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            }),

             UIAction.Create("Jalvelix Community Rules",
            AppResources.good_vote_44.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            }),
             UIAction.Create("Jalvelix Community Principles",
            AppResources.cute_initiative.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            })
            });


            //Creating a Neuro Menu

            UIMenu neuroMenu = UIMenu.Create(
            "",
            new[]
            {
                        UIAction.Create( "Secure Video",
                        AppResources.spy.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32, UIImageSymbolScale.Medium),
                        null,
                        c =>
                        {
                            //Context menu item 2 tapped
                            System.Diagnostics.Debug.WriteLine("Context menu item 2 tapped");
                        }),

            UIAction.Create("Fast Forward",
               AppResources.FFWD.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32) ,
                null,
                c =>
                {
                    //Context menu item 3 tapped
                    System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
                }),

            UIAction.Create("Rewind 30 Secs",
            AppResources.REW.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
            null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            }),
             UIAction.Create("Shuffle",
            AppResources.shuffle.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            }),


             UIAction.Create("Add Comment",
            AppResources.comment.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            }),

            UIAction.Create("View Quiz",
            AppResources.quiz.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            })
            });

            //Creating a Action Menu
            UIMenu dotsMenu = UIMenu.Create(
       "",
       new[] {  UIAction.Create("Loader",
                UIImage.GetSystemImage("square.and.arrow.up"),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
            }),
             UIAction.Create($"{Jalvelix.Resx.AppStrings.GlobalFavouritesTitle}",
                AppResources.Favourite.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
                c =>
                {
                    // Menu actions run the view model's commands with a null parameter; navigation
                    // itself happens in the view model.
                    _ViewModel.FavouritesCommand.Execute(null);
                }),
             UIAction.Create(Jalvelix.Resx.AppStrings.GlobalSearchTitle,
                AppResources.search.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
                c =>
                {
                    _ViewModel.SearchCommand.Execute(null);
                }),
            UIAction.Create(Jalvelix.Resx.AppStrings.GlobalPlaylistsTitle,
                AppResources.PlaylistSelection_normal.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
                c => {
                    _ViewModel.MyPlaylistsCommand.Execute(null);
                }),
              UIAction.Create(Jalvelix.Resx.AppStrings.GlobalCollectionsTitle,
                AppResources.txt_inbox.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
                async c =>await _ViewModel.ShowCollectionListDialogAsync()),
          UIAction.Create("Start Diary",
                AppResources.start_video.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
            c =>
            {
                //Context menu item 3 tapped
                System.Diagnostics.Debug.WriteLine("Context menu item 3 tapped");
                }),
             UIAction.Create(Jalvelix.Resx.AppStrings.GlobalCalendarTitle,
                AppResources.RealTime.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
                c =>
                {
                    // This entry and the next both run RealTimeCommand under the calendar title.
                    _ViewModel.RealTimeCommand.Execute(null);
                }),
             UIAction.Create(Jalvelix.Resx.AppStrings.GlobalCalendarTitle,
                AppResources.RealTime.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
                c =>
                {
                    _ViewModel.RealTimeCommand.Execute(null);
                }),

              UIAction.Create(Jalvelix.Resx.AppStrings.GlobalSettingsTitle,
                AppResources.tabbar_settings_thin.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
                c =>
                {
                    _ViewModel.SettingsCommand.Execute(null);
                }),
            UIAction.Create(Jalvelix.Resx.AppStrings.GlobalStatisticsTitle,
                AppResources.graph.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
                c =>
                {
                    _ViewModel.StatisticsCommand.Execute(null);
                }),
            UIAction.Create("Open Location",
                AppResources.engine_time_thin.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32),
                null,
                async c =>
                {
                    // Requests location authorization and enables or disables the third right bar
                    // button to match the result; the navigation item needs at least three right
                    // bar buttons when this runs.
                    bool hasPermissionNow = await Jalvelix.Services.JalvelixLocationService.EnsureHasLocationAuth();
                    if(!hasPermissionNow)
                    {
                        NavigationItem.RightBarButtonItems[2].Enabled = false;
                    }
                    else
                    {
                        NavigationItem.RightBarButtonItems[2].Enabled = true;
                    }
                })
        });


            // The overflow menu is attached to the first right bar button, so RightBarButtonItems
            // must hold at least one item here.
            dotsMenu.ApplyTo(NavigationItem.RightBarButtonItems[0]);
            _btnPlay.Menu = playMenu;
            _btnLove.Menu = loveMenu;
            // The button set through UnLoveBarButtonItem carries the neuro menu.
            _btnFavor.Menu = neuroMenu;


            // Toolbar order from left to right is favor, love, play.
            UIBarButtonItem[] barButtonItemsArray = { _btnFavor, _btnLove, _btnPlay };
            _toolbar.SetItems(barButtonItemsArray, true);

            var viewWidth = this.View.Frame.Width;
            var viewHeight = this.View.Frame.Height;
            if (_toolbar != null)
            {
                this.View.Add(_toolbar);
            }
            _toolbar.SetShadowImage(new UIImage(), UIToolbarPosition.Any);
            _toolbar.BackgroundColor = UIColor.White;
            _toolbar.TranslatesAutoresizingMaskIntoConstraints = false;
            // The toolbar spans the full width, sits on the safe area's bottom edge and is 14% of
            // the view's height tall, for example 112 points in an 800-point view.
            _toolbar.LeadingAnchor.ConstraintEqualTo(this.View.LeadingAnchor).Active = true;
            _toolbar.TrailingAnchor.ConstraintEqualTo(this.View.TrailingAnchor).Active = true;
            _toolbar.BottomAnchor.ConstraintEqualTo(this.View.SafeAreaLayoutGuide.BottomAnchor, 0).Active = true;
            _toolbar.HeightAnchor.ConstraintEqualTo(this.View.HeightAnchor, 0.14f).Active = true;
        }

        /// <summary>
        /// Reads and writes right bar buttons 0 and 1 and the view model without null checks, so
        /// both the navigation items and _ViewModel must exist before the page appears.
        /// IsNavigating is reset to false before the base call.
        /// </summary>
        public override void ViewWillAppear(bool animated)
        {
            NavigationItem.RightBarButtonItems[1].Image = AppResources.search.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32);
            _ViewModel.IsNavigating = false;
            base.ViewWillAppear(animated);
            NavigationItem.RightBarButtonItems[0].Image = AppResources.More.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, Colors.ButtonColor, 32);

            // A favourite shows a filled heart in the global blue colour, and anything else shows
            // a thin black heart.
            if (_ViewModel.Jalvelix.IsFavorite)
            {
                _btnLove.Image = AppResources.heart_filled_128.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, UIColorExtensions.GlobalBlueColor(), 32);
            }
            else
            {
                _btnLove.Image = AppResources.heart_thin.AsUIFontIcon(Jalvelix.iOS.Controllers.AppFontNames.FontFile, UIColor.Black, 32);
            }
            ReloadData();
            // Each time the page appears, the view model's current media is set again from
            // IndexToMedia.
            _ViewModel.SetCurrentMediaCommand.Execute(_ViewModel.IndexToMedia);
        }

        /// <summary>
        /// The Export attribute exposes this method to Objective-C under the selector
        /// "InfoAction:", so a UIButton can use it as a target-action. On iPad the info controller
        /// opens as a popover anchored to the tapped button with an upward arrow, and elsewhere it
        /// uses its default presentation. Any exception is shown as an error alert.
        /// </summary>
        [Foundation.Export("InfoAction:")]
        public void InfoButtonClickAction(UIButton sender)
        {
            try
            {
                var infoDetailViewController = Jalvelix.Converters.ViewModelLocator.InfoDetailController(Jalvelix.Resx.AppStrings.GlobalFavouritesTitle, null, null, null);
                if (UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad)
                {
                    //ipad
                    infoDetailViewController.ModalPresentationStyle = UIModalPresentationStyle.Popover;
                    infoDetailViewController.PopoverPresentationController.SourceView = sender;
                    infoDetailViewController.PopoverPresentationController.PermittedArrowDirections = UIPopoverArrowDirection.Up;
                    infoDetailViewController.PopoverPresentationController.SourceRect = sender.Bounds;
                    PresentViewController(infoDetailViewController, true, null);
                }
                else
                    PresentViewController(infoDetailViewController, true, null);

            }
            catch (System.Exception ex)
            {
                this.ErrorAlert(ex.Message);
            }
        }
        /// <summary>
        /// Presents the photo detail controller modally from this renderer; failures are shown as
        /// an error alert.
        /// </summary>
        private void ShowPhotoDetailSheet()
        {
            try
            {
                var photoDetailViewController = Jalvelix.Converters.ViewModelLocator.PhotoDetailController(null, null, null);

                PresentViewController(photoDetailViewController, true, null);

            }
            catch (System.Exception ex)
            {
                this.ErrorAlert(ex.Message);
            }
        }
        /// <summary>
        /// Installs a tap recognizer, not a swipe recognizer. When canOpenBottomSheet is true, a
        /// tap branches on the current media's MediaReference: "Meditations A Pro" opens the
        /// add-caption sheet, "Actions Menu" opens the actions controller, and any other value
        /// shows the caption in an alert.
        /// </summary>
        public void AddSwipeUpGesture2()
        {
            try
            {
                UITapGestureRecognizer _swipeUpGesture = new UITapGestureRecognizer(() =>
                 {
                     // The media is read at tap time, so each tap acts on whatever the view model
                     // currently reports.
                     var Media = _ViewModel.CurrentPlaylistMedia;
                     if (canOpenBottomSheet)
                     {
                         if (Media.MediaReference == "Meditations A Pro")
                         {
                             AddMediaCaptionSheet();
                         }
                         else if (Media.MediaReference == "Actions Menu")
                         {
                             var grav = Jalvelix.Converters.ViewModelLocator.GravesAccordingController("The Actions Menu");
                             var PresentingController = Jalvelix.Services.NavigateAppService.TopViewController();
                             // On iPad the controller becomes a popover anchored to the toolbar
                             // and presented from the topmost view controller. On other devices it
                             // is presented from that same top controller with its own style.
                             if (UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad)
                             {
                                 //ipad
                                 grav.ModalPresentationStyle = UIModalPresentationStyle.Popover;
                                 grav.PopoverPresentationController.SourceView = _toolbar;
                                 grav.PopoverPresentationController.PermittedArrowDirections = UIPopoverArrowDirection.Up;
                                 var toolBarH = _toolbar.Frame.Height;
                                 var PresentingControllerHeight = PresentingController.View.Frame.Height;
                                 // The anchor rectangle is 320 by 50 points at x 20. Its y is
                                 // toolbar height times presenting height times -2.2, so a
                                 // 60-point toolbar in a 1000-point view gives -132000.
                                 var tryme = new CoreGraphics.CGRect(20f, toolBarH * PresentingControllerHeight * -2.20f, 320f, 50f);
                                 grav.PopoverPresentationController.SourceRect = tryme;
                                 PresentingController.PresentViewController(grav, true, null);
                             }
                             else
                                 PresentingController.PresentViewController(grav, true, null);
                         }
                         else
                         {
                             // The label wraps words with unlimited lines and may shrink text to
                             // 10/12 of its 14-point body font, about 11.7 points. It is filled
                             // with the media caption's desc in black.
                             ShowImageInfo(new UILabel
                             {
                                 LineBreakMode = UILineBreakMode.WordWrap,
                                 MinimumScaleFactor = 10f / 12f,
                                 AdjustsFontSizeToFitWidth = true,
                                 TextAlignment = UITextAlignment.Center,
                                 Lines = 0,

                                 AttributedText = new NSAttributedString(Media.MediaCaption.desc,
                                 NSDictionary.FromObjectsAndKeys(
                                         new object[] {
                                             UIFont.PreferredBody.WithSize(14),
                                             UIColor.Black
                                         }, new object[]
                                         {
                                             UIStringAttributeKey.Font,
                                             UIStringAttributeKey.ForegroundColor
                                         }
                                     )
                                 )
                             });
                         }
                     }
                 });
                // Any exception while building or adding the recognizer is reported through
                // AlertComplaint instead of being thrown.
                View.AddGestureRecognizer(_swipeUpGesture);
            }
            catch (Exception swipeError)
            {
                this.AlertComplaint("Swipe Error", swipeError.Message);
            }
        }
        /// <summary>
        /// Shows the caption inside an alert controller by adding the label as a subview of the
        /// alert's view rather than using the alert message.
        /// </summary>
        private void ShowImageInfo(UILabel captionLabel)
        {
            var alert = new UIAlertController
            {
                Title = Jalvelix.Resx.AppStrings.MediaSwipePage_CaptionTitle,
            };
            alert.ValidatesLanguageNaturally = true;
            alert.View.AddSubview(captionLabel);

            #region Alerts
            // The label is inset 45 points from the top, 20 from the leading edge, 40 from the
            // trailing edge and 50 from the bottom. The bottom inset leaves room for the OK
            // action, which alerts lay out at the bottom.
            captionLabel.TranslatesAutoresizingMaskIntoConstraints = false;
            captionLabel.TopAnchor.ConstraintEqualTo(alert.View.TopAnchor, 45).Active = true;
            captionLabel.LeadingAnchor.ConstraintEqualTo(alert.View.LeadingAnchor, 20).Active = true;
            captionLabel.TrailingAnchor.ConstraintEqualTo(alert.View.TrailingAnchor, -40).Active = true;
            captionLabel.BottomAnchor.ConstraintEqualTo(alert.View.BottomAnchor, -50).Active = true;
            #endregion
            // When presentation completes, the alert view is centred on the renderer's view with
            // 10-point leading and trailing constraints.
            PresentViewController(alert, true, () =>
            {
                alert.View.CenterXAnchor.ConstraintEqualTo(View.CenterXAnchor).Active = true;
                alert.View.TrailingAnchor.ConstraintEqualTo(View.TrailingAnchor, 10).Active = true;
                alert.View.LeadingAnchor.ConstraintEqualTo(View.LeadingAnchor, 10).Active = true;
            });
            // Superview is read right after presentation starts and is tinted RGB (0.25, 0.58,
            // 0.99) at 10% alpha. The OK action is added after presenting and dismisses the alert
            // when tapped.
            alert.View.Superview.BackgroundColor = new UIColor(red: 0.25f, green: 0.58f, blue: 0.99f, alpha: 0.10f);
            alert.AddAction(UIAlertAction.Create(Jalvelix.Resx.AppStrings.GlobalOkTitle, UIAlertActionStyle.Cancel, (obj) =>
              {
                  alert.DismissViewController(true, null);
              }));
        }
        /// <summary>
        /// Presents the add-caption controller from the topmost view controller. On iPad it uses
        /// the same toolbar-anchored popover and rectangle as the Actions Menu branch, and on other
        /// devices it is presented directly. Errors become an error alert.
        /// </summary>
        private void AddMediaCaptionSheet()
        {
            try
            {
                var photoDetailViewController = Jalvelix.Converters.ViewModelLocator.GetAddCaptionController();
                var PresentingController = Jalvelix.Services.NavigateAppService.TopViewController();
                if (UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad)
                {
                    //ipad
                    photoDetailViewController.ModalPresentationStyle = UIModalPresentationStyle.Popover;
                    photoDetailViewController.PopoverPresentationController.SourceView = _toolbar;
                    photoDetailViewController.PopoverPresentationController.PermittedArrowDirections = UIPopoverArrowDirection.Up;
                    var toolBarH = _toolbar.Frame.Height;
                    var PresentingControllerHeight = PresentingController.View.Frame.Height;
                    var tryme = new CoreGraphics.CGRect(20f, toolBarH * PresentingControllerHeight * -2.20f, 320f, 50f);
                    photoDetailViewController.PopoverPresentationController.SourceRect = tryme;
                    PresentingController.PresentViewController(photoDetailViewController, true, null);
                }
                else
                    PresentingController.PresentViewController(photoDetailViewController, true, null);

            }
            catch (System.Exception ex)
            {
                this.ErrorAlert(ex.Message);
            }
        }

        /// <summary>
        /// Jumps without animation to item index in the main section and aligns it to the left
        /// edge; the index must lie within the section's item count.
        /// </summary>
        public void ScrollToMedia(int index)
        {
            _mediaUICollectionViewController._CollectionView.ScrollToItem(NSIndexPath.FromItemSection(index, (int)Section.main), UICollectionViewScrollPosition.Left, false);
        }
    }
}
