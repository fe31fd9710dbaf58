/*
 * A collection-view cell that shows a cover image, a name and a subtitle, reused under the
 * identifier in Key. Configure fills the views for one item and picks the image. ApplyStyle sets
 * the dark background, fonts and label colors. PrepareForReuse clears the image and texts so a
 * recycled cell never briefly shows the previous item's content.
 */
using CoreGraphics;
using Foundation;
using UIKit;
using Jalvelix.iOS.Enums;
using Jalvelix.iOS.Utilities;
using Jalvelix.Enums;
using static Jalvelix.iOS.ViewControllers.VehiclesViewController;
using Xamarin.Forms;
using Jalvelix.Models;
using Jalvelix.iOS.ViewControllers;

namespace Jalvelix.iOS.Cells
{
    public class ContainerCell : UICollectionViewCell
    {
        public UIImageView CoverImageView { get; private set; }

        public UILabel NameLabel { get; private set; }

        public UILabel CountLabel { get; private set; }

        public UIStackView toolbarView { get; private set; }

        public UIStackView FooterView { get; private set; }

        /// <summary>
        /// Reuse identifier holding the class name; registration and dequeue must use the same
        /// value.
        /// </summary>
        public static readonly NSString Key = new NSString(nameof(ContainerCell));

        public void Configure(string name, string subtitle, ContainerType containerType, string profileImagePath)
        {
            NameLabel.Text = name;
            CountLabel.Text = subtitle;
            // The subtitle label is hidden for both null and empty input.
            CountLabel.Hidden = string.IsNullOrEmpty(subtitle) ? true : false;

            // Only a null path selects this placeholder; an empty string falls through to the
            // bundled default image below. The early return skips the 256×256 scaling, so the logo
            // keeps its bundle size.
            if (containerType == ContainerType.Vehicle && profileImagePath is null) {
                CountLabel.TextColor = ColorPalette.Orange;
                
                NameLabel.TextColor = ColorPalette.DkBlackBg;
                CoverImageView.Image = UIImage.FromBundle("transcarlogo");
                CoverImageView.BackgroundColor = ColorPalette.Orange;

                return;
            }

            // Album items get the car-repair icon; every other type, including a Vehicle with a
            // path, falls back to the profile image.
            var defaultUri = containerType == ContainerType.Album ? "baseline_car_repair_white_48.png" : "default_profile.png";
            // An empty path goes straight to the default. Otherwise the file is loaded, and if
            // FromFile returns null the default is used instead, so image is not null unless the
            // bundled default is missing.
            var image = string.IsNullOrEmpty(profileImagePath) ? UIImage.FromBundle(defaultUri) : UIImage.FromFile(profileImagePath) ?? UIImage.FromBundle(defaultUri);
            var scaledImage = image.Scale(new CGSize(256, 256));
            CoverImageView.Image = scaledImage;
        }

        /* For me if I wanted to customize later on based on my own personal needs */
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



        public override void PrepareForReuse()
        {
            base.PrepareForReuse();
            CoverImageView.Image = null;
            NameLabel.Text = string.Empty;
            CountLabel.Text = string.Empty;
        }
    }
}
