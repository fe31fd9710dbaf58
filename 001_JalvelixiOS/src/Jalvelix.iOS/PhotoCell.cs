/*
 * Collection view cell for photos, registered under the reuse key PhotoCell. Configure builds an
 * aspect-fill image view pinned to all four edges of the content view, with rounded corners, plus
 * a 12-point title label. PrepareForReuse clears the image and text so a recycled cell doesn't
 * show the previous photo, and it checks for null so it works whether or not Configure has run.
 */
using Foundation;
using System.Drawing;
using UIKit;
using Jalvelix.iOS;

namespace Jalvelix.iOS
{
    public class PhotoCell : UICollectionViewCell
    {
        public static readonly NSString Key = new NSString("PhotoCell");
        public UIImageView ImageView { get; private set; }
        public UILabel TitleLabel { get; private set; }

        void Configure()
        {
            // ClipsToBounds trims the aspect-fill overflow and lets the corner radius below
            // actually round the image.
            var imageView = new UIImageView
            {
                ContentMode = UIViewContentMode.ScaleAspectFill,
                ClipsToBounds = true,
                TranslatesAutoresizingMaskIntoConstraints = false
            };
            ContentView.AddSubview(imageView);
            ImageView = imageView;

            TitleLabel = new UILabel
            {
                Font = UIFont.SystemFontOfSize(12),
                TranslatesAutoresizingMaskIntoConstraints = false
            };
            ContentView.AddSubview(TitleLabel);

            imageView.LeadingAnchor.ConstraintEqualTo(ContentView.LeadingAnchor).Active = true;
            imageView.TopAnchor.ConstraintEqualTo(ContentView.TopAnchor).Active = true;
            imageView.TrailingAnchor.ConstraintEqualTo(ContentView.TrailingAnchor).Active = true;
            imageView.BottomAnchor.ConstraintEqualTo(ContentView.BottomAnchor).Active = true;

            // Visible only because ClipsToBounds masks the layer to its rounded bounds.
            imageView.Layer.CornerRadius = 8;
        }

        public override void PrepareForReuse()
        {
            base.PrepareForReuse();
            if (ImageView != null)
                ImageView.Image = null;
            if (TitleLabel != null)
                TitleLabel.Text = null;
        }
    }
}
