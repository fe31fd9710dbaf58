/*
 * A collection-view cell that shows a cover image, a name and a model year. Configure sets the
 * texts, and when the model year is null it also switches to a logo placeholder on a rounded
 * off-white content view. ApplyStyle sets the dark theme, and PrepareForReuse clears the image and
 * texts.
 */
using CoreGraphics;
using Foundation;
using UIKit;
using Jalvelix.iOS.Enums;
using Jalvelix.iOS.Utilities;
using VehicleCollection = Jalvelix.iOS.Controllers.VehicleCollectionController.VehicleCollection;
using Xamarin.Forms;

namespace Jalvelix.iOS.Cells
{
	public class VehicleCell : UICollectionViewCell {
		public UIImageView CoverImageView { get; private set; }
		
		public UILabel NameLabel { get; private set; }

		public UILabel CountLabel { get; private set; }

        public UIStackView FooterView { get; private set; }

        public UIStackView toolbarView { get; private set; }

        public UIStackView ContainerView { get; private set; }


        public static readonly NSString Key = new NSString(nameof(VehicleCell));

        /// <summary>
        /// Only the image and texts are reset here; colors and corner radius set by Configure stay
        /// on a reused cell.
        /// </summary>
        public override void PrepareForReuse()
        {
            base.PrepareForReuse();
            CoverImageView.Image = null;
            NameLabel.Text = string.Empty;
            CountLabel.Text = string.Empty;
        }

        public void Configure(string name, string modelYear)
        {
            NameLabel.Text = name;
            CountLabel.Text = modelYear;
            // Null and empty both hide the year label.
            CountLabel.Hidden = string.IsNullOrEmpty(modelYear) ? true : false;

            // Only null triggers the placeholder. An empty string hides the year but keeps the
            // normal styling.
            if (modelYear is null)
            {
                NameLabel.TextColor = ColorPalette.DkBlackBg;
                CoverImageView.Image = UIImage.FromBundle("transcarlogo");
                CoverImageView.BackgroundColor = ColorPalette.Orange;

                ContentView.BackgroundColor = ColorPalette.OffWhite;
                ContentView.Layer.CornerRadius = 10.0f;

                return;
            }


        }

        /// <summary>
        /// It sets the content background to dark, so calling it after Configure replaces the
        /// off-white placeholder background.
        /// </summary>
        public void ApplyStyle()
        {
            ContentView.BackgroundColor = ColorPalette.DkBlackBg;

            NameLabel.TextColor = UIColor.White;
            NameLabel.Font = Font.SystemFontOfSize(16, FontWeight.Bold).ToUIFont();
            NameLabel.BackgroundColor = ColorPalette.DkBlackBg;

            CountLabel.TextColor = UIColor.Gray;
            CountLabel.Font = Font.SystemFontOfSize(12).ToUIFont();
            CountLabel.BackgroundColor = ColorPalette.DkBlackBg;

            FooterView.BackgroundColor = ColorPalette.DkBlackBg;
        }
    }
}
