/*
 * View that holds a single label, built by its constructor through Configure. Configure creates a
 * white label with fixed text, adds it, and lays it out against this view with zero insets.
 */
using Foundation;
using UIKit;
using Jalvelix.iOS.Extensions;
using Jalvelix.iOS.Models;
using Jalvelix.Utils;

namespace Jalvelix.iOS.Views
{
    public class PhotoDetailView2 : UIView
    {
        UILabel _InfoLabel; 
        public PhotoDetailView2(PhotoInfo photoInfo)
        {
            Configure(photoInfo);
        }
        public void Configure(PhotoInfo photoInfo)
        {
            _InfoLabel = new UILabel()
            {
                Text = "This is a test string to see what breaks up to.",
                Font = Theme.FontSize17RegularIOS,
                TextColor = UIColor.White,
                TranslatesAutoresizingMaskIntoConstraints = false
            };
            AddSubviews(_InfoLabel);

            // Autoresizing-mask translation is switched off, so the layout SaladEdges sets against
            // this view with zero insets decides the label's frame.
            _InfoLabel.SaladEdges(view: this, UIEdgeInsets.Zero);
        }
    }
}
