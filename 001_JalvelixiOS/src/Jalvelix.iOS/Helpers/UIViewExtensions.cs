using UIKit;

namespace Jalvelix.iOS.Extensions
{
    public static class UIViewExtensions
    {
        /// <summary>
        /// Pins the view's edges to those of the view given, inside the insets.
        /// </summary>
        public static void SaladEdges(this UIView subview, UIView view, UIEdgeInsets insets)
        {
            NSLayoutConstraint.ActivateConstraints(new[]
            {
                subview.TopAnchor.ConstraintEqualTo(view.TopAnchor, insets.Top),
                subview.LeadingAnchor.ConstraintEqualTo(view.LeadingAnchor, insets.Left),
                subview.BottomAnchor.ConstraintEqualTo(view.BottomAnchor, -insets.Bottom),
                subview.TrailingAnchor.ConstraintEqualTo(view.TrailingAnchor, -insets.Right),
            });
        }
    }
}
