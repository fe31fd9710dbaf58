using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// The alerts and the activity that the view models show on the page in front.
    /// </summary>
    public static class iOSDialogService
    {
        public static async Task ShowAlert(string message)
        {
            await Application.Current.MainPage.DisplayAlert("Jalvelix", message, Resources.AppResources.Ok);
        }

        public static void ToggleActivity(string message, bool show)
        {
            Application.Current.MainPage.IsBusy = show;
        }
    }
}
