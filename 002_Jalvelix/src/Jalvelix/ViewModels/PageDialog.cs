using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The alerts that the view models show on the page in front, for the person to read or answer.
    /// </summary>
    public static class PageDialog
    {
        public static async Task AlertAsync(string message, string title, string okText)
        {
            await Application.Current.MainPage.DisplayAlert(title, message, okText);
        }

        /// <summary>
        /// Whether the person accepts.
        /// </summary>
        public static async Task<bool> DisplayAlertAsync(string title, string message, string accept, string cancel)
        {
            return await Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
        }
    }
}
