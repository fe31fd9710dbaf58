/*
 * A translucent overlay, 80 by 80 points with rounded corners, that builds its content each time
 * it moves to a superview. The content is a vibrancy view holding a LoaderView and a gray label
 * with Text. Show and Hide only toggle Hidden.
 */
using CoreGraphics;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;


namespace Jalvelix.iOS.Helpers
{
    public class ProgressHub : UIVisualEffectView
    {
       
        /// <summary>
        /// Text is read once, during Setup, so it must be set before the view is added to a
        /// superview to appear.
        /// </summary>
        public string Text { set; get; }

        void Setup()
        {
            Frame = new CGRect(0,0,80,80);
            BackgroundColor = UIColor.Black;
            Layer.CornerRadius = 5;
            Alpha = 0.8f;

            UIVibrancyEffect vibrancy = UIVibrancyEffect.FromBlurEffect((UIBlurEffect.FromStyle(UIBlurEffectStyle.ExtraLight)));

            UIVisualEffectView vibrancyEffectView = new UIVisualEffectView(vibrancy);
            // Sized at a quarter of the screen width, for example 97.5 points on a 390-point-wide
            // screen, which is larger than the 80-point frame.
            vibrancyEffectView.Frame = new CGRect(0, 0, UIScreen.MainScreen.Bounds.Width * 0.25f, UIScreen.MainScreen.Bounds.Width * 0.25f);
            ContentView.AddSubview(vibrancyEffectView);
                
            var builder = new LoaderView(UIScreen.MainScreen.Bounds.Width * 0.25f, UIScreen.MainScreen.Bounds.Width * 0.25f);
 

            vibrancyEffectView.AddSubviews(builder);

            UILabel label = new UILabel();
            label.TextColor = UIColor.Gray;
            label.TextAlignment = UITextAlignment.Center;
            label.Font = Font.SystemFontOfSize(12).ToUIFont();

            //the center of the blur effect for when its used.
            label.Frame = new CGRect(0, UIScreen.MainScreen.Bounds.Width * 0.115f, UIScreen.MainScreen.Bounds.Width * 0.25f, UIScreen.MainScreen.Bounds.Width * 0.25f);
            label.Text = Text;
            vibrancyEffectView.AddSubview(label);
        }

        /// <summary>
        /// UIKit also calls this when the view is removed, and Setup runs then too.
        /// </summary>
        public override void MovedToSuperview()
        {
            base.MovedToSuperview();
            Setup();
        }

        public void Show(){
            Hidden = false;
           
        }

        public void Hide(){
            Hidden = true;

        }
    }
}
