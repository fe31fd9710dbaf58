/*
 * A collection-view cell for one scheduled service, showing title, date, vehicle name, shop name
 * and an orange-tinted rotated logo. Configure sets the texts and then colors the background by
 * status: green when the service is upcoming, dark when it is completed, red when it is past due.
 * PrepareForReuse clears the image and texts, but not the colors.
 */
using CoreGraphics;
using Foundation;
using UIKit;
using Xamarin.Forms;

namespace Jalvelix.iOS.Cells
{
    public class ScheduledServiceCell : UICollectionViewCell
    {
        public UIImageView CoverImageView { get; private set; }

        public UILabel ServiceTitleLabel { get; private set; }

        public UILabel ServiceDateLabel { get; private set; }

        public UILabel VehicleNameLabel { get; private set; }

        public UILabel ShopNameLabel { get; private set; }

        public UIStackView toolbarView { get; private set; }

        public UIStackView FooterView { get; private set; }

        public UIStackView HeaderView { get; private set; }

        public static readonly NSString Key = new NSString(nameof(ScheduledServiceCell));

        public void Configure(string vehicleName, string shopName, string serviceTitle, string serviceDate, bool isPastDue, bool isCompleted)
        {
            ServiceTitleLabel.Text = serviceTitle;
            ServiceDateLabel.Text = serviceDate;
            VehicleNameLabel.Text = vehicleName;
            ShopNameLabel.Text = shopName;


            // The upcoming case applies only when neither flag is set.
            if (!isCompleted && !isPastDue)
            {
                // The components are fractions of 1, so 0.81 is about 207 out of 255.
                UIColor color = new UIColor(red: 0.33f, green: 0.81f, blue: 0.24f, alpha: 1.0f);
                ContentView.BackgroundColor = color;

                VehicleNameLabel.TextColor = UIColor.White;
                ShopNameLabel.TextColor = UIColor.White;

            }

            // The completed branch leaves the label colors as they were.
            if (isCompleted)
            {
                ContentView.BackgroundColor = ColorPalette.DkBlackBg;
            }

            // Past due is checked last, so when both flags are true the red background replaces
            // the dark one set just above.
            if (isPastDue)
            {
                UIColor color = new UIColor(red: 0.81f, green: 0.24f, blue: 0.24f, alpha: 1.0f);
                ContentView.BackgroundColor = color;

                VehicleNameLabel.TextColor = UIColor.White;
                ShopNameLabel.TextColor = UIColor.White;
            }

            // Every item gets the same logo whatever its status.
            var image = UIImage.FromBundle("transcarlogorotate.png");
            var tintedImage = image.ApplyTintColor(ColorPalette.Orange);

            CoverImageView.Image = tintedImage;
            
        }



        public override void PrepareForReuse()
        {
            base.PrepareForReuse();
            CoverImageView.Image = null;
            ServiceTitleLabel.Text = string.Empty;
            ServiceDateLabel.Text = string.Empty;
            VehicleNameLabel.Text = string.Empty;
            ShopNameLabel.Text = string.Empty;
        }
    }
}
