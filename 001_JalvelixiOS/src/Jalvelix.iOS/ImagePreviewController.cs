/*
 * Shows one image file across the controller's view. On load it adds an image view, loads the file
 * when a path was given, and sizes the image view to the controller's frame with flexible width
 * and height.
 */
using UIKit;

namespace Jalvelix.iOS
{
    public class ImagePreviewController : UIViewController
    {
        private UIImageView? imageView = null;

        private string? _ImagePath;

        public ImagePreviewController(string? imagePath)
        {
            _ImagePath = imagePath;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            imageView = new UIImageView();

            this.View?.AddSubview(imageView);

            // A null path leaves the image view empty on its white background.
            if (_ImagePath is not null)
            {
                imageView.Image = UIImage.FromFile(_ImagePath);
            }

            imageView.BackgroundColor = UIColor.White;

            imageView.AutoresizingMask = UIViewAutoresizing.FlexibleHeight | UIViewAutoresizing.FlexibleWidth;
            imageView.AutoresizesSubviews = true;

            imageView.Frame = this.View.Frame;
        }
    }
}
