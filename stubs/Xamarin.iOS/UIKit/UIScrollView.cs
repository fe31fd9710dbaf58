// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a view that scrolls its content; nothing is drawn.
using CoreGraphics;

namespace UIKit
{
    public class UIScrollView : UIView
    {
        public UIScrollView()
        {
        }

        public UIScrollView(CGRect frame) : base(frame)
        {
        }

        public CGSize ContentSize { get; set; }

        public bool ShowsVerticalScrollIndicator { get; set; }

        public bool ScrollEnabled { get; set; } = true;

        // Nothing scrolls on this host.
        public void ScrollRectToVisible(CGRect rect, bool animated)
        {
        }

        public void SetContentOffset(CGPoint contentOffset, bool animated)
        {
        }

        public UIScrollViewContentInsetAdjustmentBehavior ContentInsetAdjustmentBehavior { get; set; }
    }

    public enum UIScrollViewContentInsetAdjustmentBehavior
    {
        Never = 2
    }
}
