using Foundation;
using UIKit;
using Jalvelix.Enums;

namespace Jalvelix.iOS.Cells
{
    public class ServiceFilterCell : UICollectionViewListCell
    {
        public UILabel NameLabel { get; private set; }
        public UIStackView ContainerView { get; private set; }
        public UIImageView StatusImageView { get; private set; }
        public static readonly NSString Key = new NSString(nameof(ServiceFilterCell));

        public void Configure(int id, string name, ServiceFilterType serviceFilterType)
        {
            NameLabel.Text = name;
        }

        /// <summary>
        /// Runs on every state change. The base call comes first so the background set below
        /// replaces whatever it applied.
        /// </summary>
        public override async void UpdateConfiguration(UICellConfigurationState state)
        {
            base.UpdateConfiguration(state);

            //Note: this bit of code just changes the cell background when clicked
            var newBackgroundConfiguration = UIBackgroundConfiguration.CreateClear();

            // custom configuration for when the cell is selected
            if (state.Selected)
            {
                // Selected state gives an orange fill and border with white text. Unselected gives
                // a grey border, 220 per channel, with black text.
                newBackgroundConfiguration.BackgroundColor = ColorPalette.Orange;

                //Change the border of each cell to whatever the newBackgroundConfiguration.BackgroundColor is
                ContainerView.Layer.BorderColor = ColorPalette.Orange.CGColor;


                NameLabel.TextColor = UIColor.White;

            }
            else
            {
                NameLabel.TextColor = UIColor.Black;

                //Change the border color as well 
                ContainerView.Layer.BorderColor = UIColor.FromRGB(220, 220, 220).CGColor;

            }

            // Only the unselected fill is set here. When selected, the orange chosen above stays.
            if (!state.Selected)
                newBackgroundConfiguration.BackgroundColor = ColorPalette.BlackBg;



            //Assigns the changed color up above ^^^ to the backgroundConfiguration of the cell
            this.BackgroundConfiguration = newBackgroundConfiguration;

            //250/255 = 98% white
            ContainerView.Layer.BackgroundColor = UIColor.FromRGB(250, 250, 250).CGColor;
            // Width, radius and layer colour are the same in every state.
            ContainerView.Layer.BorderWidth = 1;
            ContainerView.Layer.CornerRadius = 10;
        }


    }
}
