/*
 * Scroll view delegate holding an image view and an optional segmented control, which stays null
 * when the constructor's second argument is omitted.
 */
using UIKit;
using Jalvelix.iOS.Delegates;

namespace Jalvelix.iOS.Delegates
{
    public class ScrollViewDelegate : UIScrollViewDelegate
    {
        private UIImageView _ImageView;
        private UISegmentedControl _SegmentedControl;
        public ScrollViewDelegate(UIImageView imageView, UISegmentedControl segmentedControl = null)
        : base()
        {
            _ImageView = imageView;
            _SegmentedControl = segmentedControl; 
        }
    }
}
