/*
 * A segmented control whose setup method gives every segment the same width, an off-white tint and
 * 16-point Roboto titles, orange when selected and white otherwise.
 */
using CoreGraphics;
using UIKit;

namespace Jalvelix.iOS
{
    public class NoSwipeSegmentedControl : UISegmentedControl
    {
        private void setup()
        {
            // False keeps the segments equal in width rather than sizing each one to its title.
            ApportionsSegmentWidthsByContent = false;
            TintColor = ColorPalette.OffWhite;

            //The text color of the SegmentedControl HandleStateChange
            var attributesSelected = new UITextAttributes { Font = UIFont.FromName("Roboto-Regular", 16f), TextColor = ColorPalette.Orange };
            var attributesNotSelected = new UITextAttributes { Font = UIFont.FromName("Roboto-Regular", 16f), TextColor = UIColor.White };

            SetTitleTextAttributes(attributesSelected, UIControlState.Selected);
            SetTitleTextAttributes(attributesNotSelected, UIControlState.Normal);
        }

    
     }
}
