/*
 * Shows the view model's filter categories as a multi-select list in a UICollectionView driven by
 * a diffable data source. ViewDidLoad wraps _viewModel.Filters in a FilterCollectionController,
 * creates the collection view and then builds the data source. The order of these three calls
 * matters, because the data source needs both the collection view and the generated items. Each
 * cell uses a list content configuration whose text is the filter name.
 */
using Foundation;
using System;
using Jalvelix.Enums;
using Jalvelix.Models;
using Jalvelix.ViewModels;

namespace Jalvelix.iOS.ViewControllers
{
    public class ServiceFilterUIViewController : UIKit.UIViewController
    {
        /// <summary>
        /// Holds the generated collection; the list takes its items from Collections[0].
        /// </summary>
        public FilterCollectionController _ContainersController;
        bool isEditMode;
        public bool IsEditMode
        {
            set => isEditMode = value;
        }
        DiffableScheduledServiceViewModel _viewModel;
        UIKit.UICollectionView collectionView;
        public ServiceFilterUIViewController(DiffableScheduledServiceViewModel viewMode)
        {
            _viewModel = viewMode;
            // _viewModel must be assigned first, because reading View loads the view, which runs
            // ViewDidLoad and reads _viewModel.Filters.
            View.BackgroundColor = new UIKit.UIColor(red: 0.051f, green: 0.051f, blue: 0.051f, alpha: 0.3f);
        }
        public UIKit.UICollectionViewDiffableDataSource<Section, FilterCollectionController.FilterCoverItem> dataSource;

        public override async void ViewDidLoad()
        {
            base.ViewDidLoad();

            _ContainersController = new FilterCollectionController(_viewModel.Filters);
            ConfigureFilterTableView();
            ConfigureDataSource();

        }
        void ConfigureFilterTableView()
        {
            // Created with the full bounds and a plain list layout; ConfigureDataSource later
            // replaces it with an inset-grouped layout.
            collectionView = new UIKit.UICollectionView(View.Bounds, UIKit.UICollectionViewCompositionalLayout.GetLayout(new UIKit.UICollectionLayoutListConfiguration(UIKit.UICollectionLayoutListAppearance.Plain)));
            View.AddSubview(collectionView);
        }

        void ConfigureDataSource()
        {
            // The registration configures cells only for FilterCoverItem values; any other item
            // gets an unconfigured list cell.
            UIKit.UICollectionViewCellRegistration _CellRegistration = UIKit.UICollectionViewCellRegistration.GetRegistration(typeof(UIKit.UICollectionViewListCell), (cell, index, item) =>
            {
                if (item is FilterCollectionController.FilterCoverItem container)
                {
                    var content = UIKit.UIListContentConfiguration.SubtitleCellConfiguration;
                    content.Text = container.Name;
                    cell.ContentConfiguration = content;
                }
            });
            // The cell provider dequeues through the registration above, so that registration
            // configures every cell.
            dataSource = new UIKit.UICollectionViewDiffableDataSource<Section, FilterCollectionController.FilterCoverItem>(
                collectionView, cellProvider: (collectionView, indexPath, item) =>
            {
                return collectionView.DequeueConfiguredReusableCell(_CellRegistration, indexPath, item);
            });

            var snapshot = new UIKit.NSDiffableDataSourceSnapshot<Section, FilterCollectionController.FilterCoverItem>();
            // A single section holds all the filters.
            snapshot.AppendSections(new Section[] { new Section() });
            snapshot.AppendItems(_ContainersController.Collections[0].Containers);
            // Passing false applies the first snapshot without animation.
            dataSource.ApplySnapshot(snapshot, false);

            // Multiple selection allows more than one filter to be chosen. In the new layout,
            // HeaderMode FirstItemInSection makes UIKit draw the section's first filter as its
            // header.
            collectionView.AllowsMultipleSelection = true;
            collectionView.CollectionViewLayout = UIKit.UICollectionViewCompositionalLayout.GetLayout(new UIKit.UICollectionLayoutListConfiguration(UIKit.UICollectionLayoutListAppearance.InsetGrouped)
            {
                HeaderMode = UIKit.UICollectionLayoutListHeaderMode.FirstItemInSection,
                ShowsSeparators = false
            });
        }
        void ConfigureFilterAsync(UIKit.UICollectionViewCell cell, Foundation.NSIndexPath index, Foundation.NSObject item)
        {
            if (item is FilterCollectionController.FilterCoverItem container)
            {
                if (container.IsSelected)
                    collectionView.SelectItem(index, true, UIKit.UICollectionViewScrollPosition.Left);
            }
        }
    }
}
