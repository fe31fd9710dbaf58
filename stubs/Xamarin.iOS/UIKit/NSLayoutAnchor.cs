// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the edges and sizes of a view, on which
// constraints are made.
using System;
using Foundation;

namespace UIKit
{
    public class NSLayoutAnchor<AnchorType> : NSObject where AnchorType : NSObject
    {
        /// <summary>
        /// Anchors and constant are ignored; the constraint relates nothing.
        /// </summary>
        public NSLayoutConstraint ConstraintEqualTo(NSLayoutAnchor<AnchorType> anchor) => new NSLayoutConstraint();

        public NSLayoutConstraint ConstraintEqualTo(NSLayoutAnchor<AnchorType> anchor, nfloat constant) => new NSLayoutConstraint();
    }

    public class NSLayoutXAxisAnchor : NSLayoutAnchor<NSLayoutXAxisAnchor>
    {
    }

    public class NSLayoutYAxisAnchor : NSLayoutAnchor<NSLayoutYAxisAnchor>
    {
    }

    public class NSLayoutDimension : NSLayoutAnchor<NSLayoutDimension>
    {
        public NSLayoutConstraint ConstraintEqualTo(nfloat constant) => new NSLayoutConstraint();
    }

    public class UILayoutGuide : NSObject
    {
        public NSLayoutYAxisAnchor TopAnchor { get; } = new NSLayoutYAxisAnchor();
    }
}
