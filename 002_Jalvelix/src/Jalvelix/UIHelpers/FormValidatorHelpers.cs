using Jalvelix.ViewModels;
using Xamarin.Forms;

namespace Jalvelix.UIHelpers
{
    /// <summary>
    /// The messages that a form shows the person about its save.
    /// </summary>
    public static class FormValidatorHelpers
    {
        /// <summary>
        /// Shows the message over the form; the person's tap dismisses it.
        /// </summary>
        public static void ShowGenericPopup(INavigation navigation, string title, string message)
        {
            _ = PageDialog.AlertAsync(message, title, Resources.AppResources.Ok);
        }
    }
}
