// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): views that draw nothing; they keep their
// subviews and their values.
using System.Collections.Generic;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UIView : NSObject
    {
        readonly List<UIView> _Subviews = new List<UIView>();

        public UIView[] Subviews => _Subviews.ToArray();

        public UIView Superview { get; private set; }

        public CGRect Frame { get; set; }

        public CGRect Bounds { get; set; }

        public UIColor BackgroundColor { get; set; }

        public UIViewAutoresizing AutoresizingMask { get; set; }

        public bool AutoresizesSubviews { get; set; }

        public void AddSubview(UIView view)
        {
            view.RemoveFromSuperview();
            _Subviews.Add(view);
            view.Superview = this;
        }

        public void RemoveFromSuperview()
        {
            Superview?._Subviews.Remove(this);
            Superview = null;
        }

        public CALayer Layer { get; } = new CALayer();
    }

    public class UIImageView : UIView
    {
        public UIImage Image { get; set; }
    }
}
