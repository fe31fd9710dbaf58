// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): views that draw nothing; they keep their
// subviews, their values and the constraints made on their anchors.
using System;
using System.Collections.Generic;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UIView : NSObject
    {
        readonly List<UIView> _Subviews = new List<UIView>();

        public UIView()
        {
        }

        public UIView(CGRect frame) => Frame = frame;

        public UIView[] Subviews => _Subviews.ToArray();

        public UIView Superview { get; private set; }

        public CGRect Frame { get; set; }

        /// <summary>
        /// Bounds is always derived from Frame with its origin at zero here, while in UIKit it can
        /// be set on its own and need not start at zero.
        /// </summary>
        public CGRect Bounds => new CGRect(0, 0, Frame.Width, Frame.Height);

        public UIColor BackgroundColor { get; set; }

        public UIViewAutoresizing AutoresizingMask { get; set; }

        public bool AutoresizesSubviews { get; set; }

        public nfloat Alpha { get; set; } = 1;

        public bool Hidden { get; set; }

        public bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;

        public CALayer Layer { get; } = new CALayer();

        // The view shown above the keyboard while this one is edited.
        public UIView InputAccessoryView { get; set; }

        public NSLayoutXAxisAnchor LeadingAnchor { get; } = new NSLayoutXAxisAnchor();

        public NSLayoutXAxisAnchor TrailingAnchor { get; } = new NSLayoutXAxisAnchor();

        public NSLayoutYAxisAnchor TopAnchor { get; } = new NSLayoutYAxisAnchor();

        public NSLayoutYAxisAnchor BottomAnchor { get; } = new NSLayoutYAxisAnchor();

        public NSLayoutDimension WidthAnchor { get; } = new NSLayoutDimension();

        public NSLayoutDimension HeightAnchor { get; } = new NSLayoutDimension();

        public UILayoutGuide LayoutMarginsGuide { get; } = new UILayoutGuide();

        public void AddSubview(UIView view)
        {
            view.RemoveFromSuperview();
            _Subviews.Add(view);
            view.Superview = this;
            view.MovedToSuperview();
        }

        public virtual void MovedToSuperview()
        {
        }

        public void AddSubviews(params UIView[] views)
        {
            foreach (var view in views)
                AddSubview(view);
        }

        public void Add(UIView view) => AddSubview(view);

        /// <summary>
        /// Unlike UIKit, removing a view does not call MovedToSuperview, so an override sees only
        /// additions.
        /// </summary>
        public void RemoveFromSuperview()
        {
            Superview?._Subviews.Remove(this);
            Superview = null;
        }
    }

    public class UIImageView : UIView
    {
        public UIImage Image { get; set; }

        public UIViewContentMode ContentMode { get; set; }

        public bool ClipsToBounds { get; set; }
    }

    public enum UIViewContentMode
    {
        ScaleAspectFill = 2
    }
}
