using System;
using System.Threading.Tasks;
using UIKit;
using Xamarin.Forms;
using Jalvelix.IContracts;
using Jalvelix.iOS;
using Jalvelix.iOS.Services;

[assembly: Dependency(typeof(DialogService))]
namespace Jalvelix.iOS.Services
{
    /// <summary>
    /// Shows UIKit alerts over the key window's root view controller. Registered with the Forms
    /// DependencyService.
    /// </summary>
    public class DialogService : IDialogService
    {
        /// <summary>
        /// A Delegate to call when an OK/Cancel alert is responded to
        /// </summary>
        /// <param name="OK">true for OK, false for Cancel</param>
        public delegate void AlertOKCancelDelegate(Boolean OK);
        /// <summary>
        /// A Delegate to call when an Text input alert is responded to
        /// </summary>
        /// <param name="OK">true for OK, false for Cancel</param>
        /// <param name="text">the text box response (or empty string if not)</param>
        public delegate void AlertTextInputDelegate(Boolean OK, string text);

        /// <summary>
        /// Completes with the entered text on OK and with null on Cancel. The task stays pending
        /// until a button is pressed.
        /// </summary>
        public async Task<string> GetText(string title, string message, string placeholder = "Password")
        {
            var taskCompletionSource = new TaskCompletionSource<string>();

            UIAlertController alert = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);
            // Captured from the text field setup so the OK handler can read what was typed.
            UITextField _Field = null;
            alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, a =>
            {
                taskCompletionSource.SetResult(_Field?.Text);
            }));
            alert.AddAction(UIAlertAction.Create("Cancel", UIAlertActionStyle.Cancel, a =>
            {
                taskCompletionSource.SetResult(null);
            }));
            alert.AddTextField(textField =>
            {
                _Field = textField;
                textField.Placeholder = placeholder;
            });
            // The alert shows only if the root view controller has nothing already presented over
            // it.
            UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(alert, true, null);
            return await taskCompletionSource.Task;
        }

        /// <summary>
        /// Allows you to receive a yes/no response
        /// </summary>
        /// 
        /// <param name="title">Title</param>
        /// <param name="message">Text message</param>
        /// <param name="action"></param>
        public void Confirm(string title, string message, AlertOKCancelDelegate action)
        {
            // OK calls action(true) and CANCEL calls action(false). Both use the Default style, so
            // neither is the alert's cancel button.
            UIAlertController alert = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);
            alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default,
                (UIAlertAction actionOK) =>
                {
                    action(true);
                }));
            alert.AddAction(UIAlertAction.Create("CANCEL", UIAlertActionStyle.Default,
                (UIAlertAction actionCancel) =>
                {
                    action(false);
                }));
            UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(alert, true, null);
        }

        /// <summary>
        /// Allows you to retrieve text string from an alert
        /// </summary>
        /// 
        /// <param name="title">Title</param>
        /// <param name="message">Text message</param>
        /// <param name="action"></param>
        /// <param name="placeholder">TextBox placeholder</param>
        /// <param name="text">TextBox initial text</param>
        public void AlertText(string title, string message, string placeholder, string text, AlertTextInputDelegate action)
        {
            // The text field masks its input. OK passes the field's text, and CANCEL passes an
            // empty string, never null.
            UIAlertController alert = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);
            alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default,
                (UIAlertAction actionOK) =>
                {
                    // Reads the first text field, the only one added below.
                    var tbox = alert.TextFields[0];
                    action(true, tbox.Text);
                }));
            alert.AddAction(UIAlertAction.Create("CANCEL", UIAlertActionStyle.Cancel,
                (UIAlertAction actionCancel) =>
                {
                    action(false, "");
                }));

            UITextField field = null;
            alert.AddTextField((textField) =>
            {
                field = textField;
                textField.Placeholder = placeholder;
                textField.Text = text;
                textField.SecureTextEntry = true;
            });

            UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(alert, true, null);
        }
    }
}
