/*
 * Gives Xamarin.Forms entries a flat look on iOS by removing the native text field border. A
 * BorderlessEntry and a password entry both get a toolbar above the keyboard with a Done button
 * that closes it. Any other entry loses its border only when its background color has been set. A
 * BorderlessEntry that asks for a Telephone or Numeric keyboard gets the iOS decimal pad instead.
 */
using System;
using UIKit;
using Jalvelix.Controls;
using Jalvelix.iOS.Renderers;
using Jalvelix.Statics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(BorderlessEntry), typeof(BorderlessEntryRenderer))]
namespace Jalvelix.iOS.Renderers
{
    
    internal class BorderlessEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // Control is null when no native text field exists yet, and every step below reads it.
            if (Control == null)
            {
                return;
            }
            if (Element is BorderlessEntry mEnt)
            {
                Control.BorderStyle = UITextBorderStyle.None;

                // The decimal pad has no return key, so the Done button added next is what closes
                // it.
                if(mEnt.Keyboard == Keyboard.Telephone || mEnt.Keyboard == Keyboard.Numeric) Control.KeyboardType = UIKeyboardType.DecimalPad;
                
                AddDoneButton(); // Adds the DONE button

            } else if (Element.IsPassword)
            {
                Control.BorderStyle = UITextBorderStyle.None;

                AddDoneButton(); // Adds the DONE button
            }
            else if (Element is Entry m && Element.BackgroundColor != Xamarin.Forms.Color.Default)
            {
                Control.BorderStyle = UITextBorderStyle.None;
            }
        }

        // https://developerinsider.co/how-to-add-done-button-on-keyboard-in-ios/
        protected void AddDoneButton()
        {
            // The toolbar starts as wide as the renderer's frame and 50 points tall, and SizeToFit
            // then resizes it.
            var doneToolbar = new UIToolbar(new CoreGraphics.CGRect(0.0f, 0.0f, this.Frame.Size.Width, 50.0f));
            // The flexible space fills the left side, which pushes Done to the right edge.
            doneToolbar.Items = new[]
            {
                new UIBarButtonItem( UIBarButtonSystemItem.FlexibleSpace),
                new UIBarButtonItem(UIBarButtonSystemItem.Done, delegate
                {
                    // Giving up first responder hides the keyboard.
                    this.Control.ResignFirstResponder();
                })
            };
            doneToolbar.SizeToFit();
            Control.InputAccessoryView = doneToolbar;
        }
    }
}
