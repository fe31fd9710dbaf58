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

        /// <summary>
        /// Whether the person answers yes to the question.
        /// </summary>
        public static async Task<bool> ShowQuestion(string question)
        {
            return await Application.Current.MainPage.DisplayAlert("Jalvelix", question, "Yes", "No");
        }

        /// <summary>
        /// Lets the person see what changed before the page moves on: a quarter of a second a time.
        /// </summary>
        public static Task Snoozer(int times)
        {
            return Task.Delay(250 * times);
        }
    }
}
