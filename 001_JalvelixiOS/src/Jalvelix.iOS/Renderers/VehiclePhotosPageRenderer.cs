/*
 * Defines an iOS page renderer for a Xamarin.Forms page. It overrides the UIKit view-controller
 * lifecycle: load, layout, appear, move to parent and dispose. It holds the UIKit state for the
 * page: a search controller, a collection view fed by a diffable data source, a segmented header,
 * three labels, an image cache and a placeholder image. Its event handlers for the view model,
 * search bar, segmented control, labels and buttons are async void, so whoever raises the event
 * cannot await them or catch their exceptions.
 */
using CoreGraphics;
using Foundation;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using UIKit;
using Jalvelix;
using Jalvelix.Controls;
using Jalvelix.iOS.Renderers;
using Jalvelix.Models;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace Jalvelix.iOS.Renderers
{
    public class VehiclePhotosPageRenderer : PageRenderer
    {
        /// <summary>
        /// Readonly, so it can only be assigned in a constructor or a field initializer.
        /// </summary>
        private readonly UISearchController _SearchBarController;
        private VehiclePhotosPageViewModel _ViewModel;
        public PhotoCollectionController _PhotosController;
        /// <summary>
        /// The collection view takes its items from snapshots applied to this source, not from
        /// index-based callbacks. PhotoItem values act as item identifiers, grouped under Section
        /// values.
        /// </summary>
        public UICollectionViewDiffableDataSource<Section, PhotoCollectionController.PhotoItem> dataSource;
        UICollectionView collectionView;
        SegmentedControlHeaderView _SegmentedControlHeaderView;
        UILabel _LockedLabel;
        UILabel _MessageLabel;
        UILabel _InactiveSubscriptionLabel;
        /// <summary>
        /// A get-only auto-property can only be assigned in a constructor.
        /// </summary>
        public Jalvelix.Pages.VehiclePhotosPage Element { get; }
        /// <summary>
        /// NSCache may evict entries under memory pressure, so a lookup can return null and the
        /// entry must then be rebuilt.
        /// </summary>
        private NSCache ImageCache { set; get; }
        private UIImage CachedPlaceHolderImage { set; get; }
        public CGSize CellSize { set; get; }
        public VehiclePhotosPageRenderer() : base()
        {
        }
        public override void ViewDidLayoutSubviews()
        {
        }
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {

        }
        /// <summary>
        /// Handles a list of changed media items from a view-model event. Being async void, the
        /// raiser carries on as soon as the first await yields.
        /// </summary>
        private async void ViewModel_CellItemChanged(object sender, List<ChangedMediaItem> e)
        {

        }
        private void ConfigureHierarchy()
        {

        }
        private void ConfigureDataSource()
        {
            
        }
        private async void _SegmentedControlView_ValueChanged(object sender, EventArgs e)
        {

        }
        public void ApplySnapshot()
        {

        }
        public override void ViewDidLoad()
        {

        }
        /// <summary>
        /// UIKit calls this synchronously, so any code after an await runs after ViewWillAppear has
        /// already returned.
        /// </summary>
        public override async void ViewWillAppear(bool animated)
        {
        }
        public override void ViewDidAppear(bool animated)
        {
            
        }
        public override void WillMoveToParentViewController(UIViewController parent)
        {
        }
        private void ConfigureSearchBarStyle()
        {

        }
        /// <summary>
        /// disposing is true for an explicit Dispose call and false from a finalizer, where managed
        /// members must not be touched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

        }
        private async void _LockedLabel_Touched(object sender, EventArgs args)
        {

        }

        private async void _MessageLabel_Touched(object sender, EventArgs args)
        {

        }

        /// <summary>
        /// Returns a Task, unlike the async void handlers, so callers can await it and observe its
        /// exceptions.
        /// </summary>
        private async Task Show_HidePrepayAlert(bool animated)
        {

        }
        private async void _SearchBarController_SearchBar_TextChanged(object sender, UISearchBarTextChangedEventArgs e)
        {
        }

        private async void Cancel_Button_Clicked(object sender, EventArgs e)
        {

        }

        private async void ClearSearch_Button_Clicked(object sender, EventArgs e)
        {

        }
    }

}
