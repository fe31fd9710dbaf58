/*
 * Styles DoneEntry controls on iOS that have an explicit background color. It removes the native
 * border, rewrites the background by a color rule and attaches a Done toolbar to the keyboard. The
 * rule turns ColorTranslator.DefaultEmail into transparent and keeps transparent as it is. Any
 * other color becomes a dark or light fill, chosen by DarkModeHelper. Password entries without
 * such a color get only the border removal and the toolbar.
 */
using UIKit;
using Jalvelix.Controls;
using Jalvelix.iOS.Renderers;
using Jalvelix.Statics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(DoneEntry), typeof(DoneEntryRenderer))]
namespace Jalvelix.iOS.Renderers
{
    public class DoneEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
            {
                return;
            }
            // Color.Default means no background was set, so such entries skip the color rule and
            // fall through to the password check.
            if (Element is DoneEntry mEnt && Element.BackgroundColor != Xamarin.Forms.Color.Default)
            {
                Control.BorderStyle = UITextBorderStyle.None; // Adds the Roundedtext Border Style

                // Example: an entry colored DefaultEmail ends up transparent, and no dark or light
                // fill is applied on this pass.
                if (Element.BackgroundColor == ColorTranslator.DefaultEmail) // COLOUR CODING
                {
                    Element.BackgroundColor = Xamarin.Forms.Color.Transparent;
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    // A background that is already transparent is kept rather than replaced by a
                    // fill.
                    if(Element.BackgroundColor == Xamarin.Forms.Color.Transparent) {

                    } else if (DarkModeHelper.IsInDarkMode) // If Dark Mode is Activated
                    {
                        Element.BackgroundColor = ColorTranslator.BlackFillDark;
                    } else // Otherwise highlight in Light Mode
                    {
                        Element.BackgroundColor = ColorTranslator.WhiteFillLight;
                    }
                }

                AddDoneButton(); // Adds the DONE button

            } else if(Element.IsPassword)
            {
                Control.BorderStyle = UITextBorderStyle.None; // Adds the Roundedtext Border Style
                AddDoneButton(); // Adds the DONE button
            }
        }

        // https://developerinsider.co/how-to-add-done-button-on-keyboard-in-ios/
        protected void AddDoneButton()
        {
            // The toolbar is as wide as the renderer's frame and 50 points tall until SizeToFit
            // resizes it.
            var doneToolbar = new UIToolbar(new CoreGraphics.CGRect(0.0f, 0.0f, this.Frame.Size.Width, 50.0f));
            doneToolbar.Items = new[]
            {
                new UIBarButtonItem( UIBarButtonSystemItem.FlexibleSpace),
                new UIBarButtonItem(UIBarButtonSystemItem.Done, delegate
                {
                    // Giving up first responder closes the keyboard.
                    this.Control.ResignFirstResponder();
                })
            };
            doneToolbar.SizeToFit();
            // The toolbar is assigned to the renderer's own InputAccessoryView, not to Control's.
            InputAccessoryView = doneToolbar;
        }
    }
}
