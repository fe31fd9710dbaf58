/*
 * A scroll view that holds one image view of fixed size. The constructor adds nothing, and
 * ImageView stays null until Configure creates it, so callers must call Configure before touching
 * ImageView.
 */
using CoreGraphics;
using Foundation;
using UIKit;
using Jalvelix.iOS.Controllers;

namespace Jalvelix.iOS.Cells
{
    public class UIImageDetailView : UIScrollView
    {
        public UIImageView ImageView { get; private set; }


        [Export("initWithFrame:")]
        public UIImageDetailView(CGRect frame) : base(frame)
        {

        }

        public void Configure()
        {
            ImageView = new UIImageView();
            ImageView.TranslatesAutoresizingMaskIntoConstraints = false;

            // Picks 500 when the screen width divided by 1.5 is at least the height, and 185
            // otherwise. For example, on a 390×844 screen 260 is less than 844, so the base is
            // 185.
            var widthConstraint = UIScreen.MainScreen.Bounds.Width / 1.5f >= UIScreen.MainScreen.Bounds.Height ? 500f : 185f;


            // With the 185 base the image view becomes 175.75 points wide and 179.45 points high.
            ImageView.WidthAnchor.ConstraintEqualTo(widthConstraint * 0.95f).Active = true;
            ImageView.HeightAnchor.ConstraintEqualTo(widthConstraint * 0.97f).Active = true;


            //this gets rid off the top of images from being cut off
            ContentInsetAdjustmentBehavior = UIScrollViewContentInsetAdjustmentBehavior.Never;


            ContentSize = new CGSize(widthConstraint * (95 / 100),widthConstraint * (97 / 100));

            ContentSize = new CGSize(ImageView.Frame.Width, ImageView.Frame.Height);

            ShowsVerticalScrollIndicator = false;
        }
    }
}
