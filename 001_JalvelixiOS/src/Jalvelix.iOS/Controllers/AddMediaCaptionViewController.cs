/*
 * ClearTextBox is a text field that paints its own placeholder in gray 16-point Roboto on a dark
 * background. AddMediaCaptionViewController takes a PhotoInfo, builds a ClearTextBox prefilled
 * with its Caption, and places the field in a header toolbar from ToolbarTheme and ToolbarUtility,
 * pinned to the top layout margin at 58 points high.
 */
using CoreGraphics;
using Foundation;
using UIKit;
using Jalvelix.iOS.Cells;
using Jalvelix.iOS.Models;
using Jalvelix.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Xamarin.Forms.BehaviorsPack;
using ClearTextBox = Jalvelix.iOS.Controllers.ClearTextBox;

namespace Jalvelix.iOS.Controllers
{
	public class ClearTextBox : UITextField 
	{
		/// <summary>
		/// The gray color is set on the current drawing context before DrawString, so the
		/// placeholder text is drawn in gray within rect.
		/// </summary>
		public override void DrawPlaceholder(CGRect rect) {
			this.BackgroundColor = ColorPalette.DkBlackBg;
			UIColor.Gray.SetColor();
			NSString nsString = new NSString(Placeholder);
			var myFont = UIFont.FromName("Roboto-Regular", 16f);
			nsString.DrawString(rect, myFont);
		}
	}

	public class AddMediaCaptionViewController : UIViewController 
	{
		private PhotoInfo _PhotoInfo;

		public ClearTextBox CaptionTextBox {get; set;}
		
		// Constructor
		public AddMediaCaptionViewController(PhotoInfo photoInfo) 
		{
			// The value is only stored here; it is first read in ViewDidLoad when the caption is
			// copied.
			_PhotoInfo = photoInfo;
		}

		public override void ViewDidLoad() 
		{
			base.ViewDidLoad();
			
			//Init Textbox
			CaptionTextBox = new ClearTextBox();

			//set view uiview background color
			View.BackgroundColor = ColorPalette.DkBlackBg;

			//Configure Caption field
			CaptionTextBox.Placeholder = "Add Caption...";
			CaptionTextBox.BackgroundColor = ColorPalette.DkBlackBg;
			CaptionTextBox.BorderStyle = UITextBorderStyle.None;
			CaptionTextBox.TextAlignment = UITextAlignment.Left;
			// Lets UI automation find the field by this identifier.
			CaptionTextBox.AccessibilityIdentifier = "AddCaptionField";
			CaptionTextBox.Text = _PhotoInfo.Caption;
			CaptionTextBox.TextColor = UIColor.White;

			var dynamicFont = UIFont.FromName("Roboto-Regular", 16f);

			CaptionTextBox.Font = dynamicFont;

			var captionTheme = ToolbarTheme.BuildHeaderTheme(this, "Add Photo Caption", CaptionTextBox, false, false, false);
			var captionToolbar = ToolbarUtility.CreateToolbar(this, captionTheme);

			// The toolbar is added before its constraints are activated, because anchors can only
			// be related once the views share an ancestor.
			View.Add(captionToolbar);

			NSLayoutConstraint.ActivateConstraints(new[] {
				captionToolbar.TopAnchor.ConstraintEqualTo(View.LayoutMarginsGuide.TopAnchor, 0),
				captionToolbar.HeightAnchor.ConstraintEqualTo(58),
				captionToolbar.LeadingAnchor.ConstraintEqualTo(View.LeadingAnchor, 0),
				captionToolbar.TrailingAnchor.ConstraintEqualTo(View.TrailingAnchor, 0)
			});
			
		}
	}
}
