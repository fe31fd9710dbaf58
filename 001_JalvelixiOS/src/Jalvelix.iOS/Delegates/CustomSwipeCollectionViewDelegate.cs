/*
 * Drives scrolling on a media swipe page: deceleration start and end are forwarded to the
 * renderer, and once scrolling settles the delegate turns vertical bounce back on and shows the
 * first page's label again.
 */
using System;
using UIKit;
using Jalvelix.iOS.Delegates;
using Jalvelix.iOS.Renderers;

namespace Jalvelix.iOS.Delegates
{
    public class CustomSwipeCollectionViewDelegate : UICollectionViewDelegate
    {
        /// <summary>
        /// Renderer supplied at construction; both callbacks reach the page through it.
        /// </summary>
        private MediaSwipePageRenderer _renderer;

        public CustomSwipeCollectionViewDelegate(MediaSwipePageRenderer renderer)
        : base()
        {
            _renderer = renderer;
        }

        public async override void DecelerationEnded(UIScrollView scrollView)
        {
            _renderer.ScrollViewDidEnd();
            // The renderer is told first, then the two changes run inside a one-second UIView
            // animation.
            await UIView.AnimateAsync(1.0, () =>
                {
                    _renderer.Cv.CollectionView.AlwaysBounceVertical = true;
                    _renderer.Cv.FirstMediaSwipePage.HideLabel(false);
                });
        }

        public override void DecelerationStarted(UIScrollView scrollView)
        {
            _renderer.ScrollViewIsDecelerating(scrollView);
        }
    }
}
