/*
 * Shows media cells in a grid built on a UICollectionView with a flow layout, sized from a view
 * model and a renderer passed to the constructor. ConfigureHierarchy must run once View exists: it
 * creates the collection view, registers the cell class, adds it as a subview and pins it to all
 * four edges. On each layout pass, ViewDidLayoutSubviews measures the first subview, works out the
 * column count from the renderer's target cell height, and sets item size, spacing and insets
 * depending on whether the view model shows PDFs. It then invalidates the layout.
 */
using System;
using CarouselView.FormsPlugin.iOS;
using CoreGraphics;
using Foundation;
using UIKit;
using Jalvelix.iOS.Extensions;
using Jalvelix.iOS.Renderers;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;
using Xamarin.Forms;

namespace Jalvelix.iOS.Controllers
{
    public class MediaUICollectionViewController : UIViewController
    {
        MediaSwipePageViewModel _viewModel;
        /// <summary>
        /// Null until ConfigureHierarchy or the CollectionView setter assigns it; while null,
        /// ViewDidLayoutSubviews does only the base step.
        /// </summary>
        UICollectionView _CollectionView;

        public UICollectionView CollectionView
        {
            set
            {
                _CollectionView = value;
            }
        }

        MediaSwipePageRenderer _renderer;

        public MediaUICollectionViewController(MediaSwipePageViewModel viewModel, MediaSwipePageRenderer renderer)
        {
            _viewModel = viewModel;
            _renderer = renderer;
        }

        /// <summary>
        /// Reads View.Bounds, so it needs a loaded view; the frame given here is only a starting
        /// size, because autoresizing masks are off and the constraints below decide the final
        /// frame.
        /// </summary>
        public void ConfigureHierarchy()
        {
            var layout = new UICollectionViewFlowLayout();
            layout.SectionInset = new UIEdgeInsets(0.5f, 0.5f, 0.5f, 0.5f);
            layout.MinimumInteritemSpacing = 1f;
            
            _CollectionView = new UICollectionView(new CGRect(View.Bounds.GetMinX(), View.Bounds.GetMinY(), View.Bounds.Width, View.Bounds.Height), layout);
            // Cells of this class are dequeued with the same identifier string, so the two must
            // match.
            _CollectionView.RegisterClassForCell(typeof(MediaCollectionViewCell), "MediaCollectionCell");
            _CollectionView.BackgroundColor = UIColor.White;
            _CollectionView.TranslatesAutoresizingMaskIntoConstraints = false;
            View.AddSubview(_CollectionView);

            NSLayoutConstraint.ActivateConstraints(new[]
            {
                _CollectionView.TopAnchor.ConstraintEqualTo(View.TopAnchor, 0),
                _CollectionView.TrailingAnchor.ConstraintEqualTo(View.TrailingAnchor, 0),
                _CollectionView.LeadingAnchor.ConstraintEqualTo(View.LeadingAnchor, 0),
                _CollectionView.BottomAnchor.ConstraintEqualTo(View.BottomAnchor, 0),
            });
        }
        public override void ViewDidLayoutSubviews()
        {
            base.ViewDidLayoutSubviews();
            if (_CollectionView != null)
            {
                // Sizes come from View.Subviews[0], not from _CollectionView directly.
                var width = (float)View.Subviews[0].Frame.Size.Width;
                var height = (float)View.Subviews[0].Frame.Size.Height;
                var margins2 = 1f;
                // The first pass creates a background view without a frame; later passes give it a
                // frame one point narrower than the measured width.
                if (_CollectionView.BackgroundView == null)
                {
                    _CollectionView.BackgroundView = new UIView();
                    _CollectionView.BackgroundView.BackgroundColor = "#9f009f".ToUIColor();
                    ((UICollectionViewFlowLayout)_CollectionView.CollectionViewLayout).SectionInset = new UIEdgeInsets(30, 0, 0, 0);
                } else
                {
                    _CollectionView.BackgroundView.Frame = new CGRect(0, 0, width - 1, height);
                    ((UICollectionViewFlowLayout)_CollectionView.CollectionViewLayout).SectionInset = new UIEdgeInsets(30, 0, 0, 0);
                }
                // Example: width 375 and a TargetCollectionCellHeight of 100 give 375 / 101 ≈
                // 3.71, floored to 3 columns; fewer than one column returns before the item sizing
                // and invalidation, keeping the 30-point top inset set above.
                var horizontalItemCount = (int)Math.Floor(width / (_renderer.TargetCollectionCellHeight + margins2));
                if (horizontalItemCount < 1)
                    return;
                if (!_viewModel.ShowPDFs)
                {
                    float spacing = 3;
                    // With width 375 and 3 columns, _Spacing is (375 − 4) / 3 − 1 ≈ 122.67, so
                    // each inset is about 61.3; each square item is (375 − 9) / 3 = 122 points on
                    // a side.
                    var _Spacing = (width - margins2 * (horizontalItemCount + 1)) / horizontalItemCount - 1;
                    ((UICollectionViewFlowLayout)_CollectionView.CollectionViewLayout).MinimumInteritemSpacing = 2;
                    ((UICollectionViewFlowLayout)_CollectionView.CollectionViewLayout).MinimumLineSpacing = 2;
                    ((UICollectionViewFlowLayout)_CollectionView.CollectionViewLayout).ItemSize = new CGSize((width - spacing * horizontalItemCount) / horizontalItemCount, (width - spacing * horizontalItemCount) / horizontalItemCount);
                    ((UICollectionViewFlowLayout)_CollectionView.CollectionViewLayout).SectionInset = new UIEdgeInsets(_Spacing / 2, _Spacing / 2, _Spacing / 2, _Spacing / 2);
                } else
                {
                    ((UICollectionViewFlowLayout)_CollectionView.CollectionViewLayout).SectionInset = new UIEdgeInsets(30, 0, 0, 0);
                    // The PDF branch keeps the 30-point top inset and the same square item size,
                    // but sets no side insets.
                    float spacing = 3;
                    ((UICollectionViewFlowLayout)_CollectionView.CollectionViewLayout).MinimumInteritemSpacing = 2;
                    ((UICollectionViewFlowLayout)_CollectionView.CollectionViewLayout).MinimumLineSpacing = 2;
                    ((UICollectionViewFlowLayout)_CollectionView.CollectionViewLayout).ItemSize = new CGSize((width - spacing * horizontalItemCount) / horizontalItemCount, (width - spacing * horizontalItemCount) / horizontalItemCount);
                }
                
                // Makes the flow layout recompute with the new item size and insets.
                _CollectionView.CollectionViewLayout.InvalidateLayout();
            }
        }
    }
}
