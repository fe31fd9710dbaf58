/*
 * Shows modal alerts and a text prompt on the application's main page, each method awaiting the
 * Xamarin.Forms DisplayAlert or DisplayPromptAsync call on App.Current.MainPage. Button and title
 * texts come from the localized resources, so App.Current and its MainPage must exist before any
 * method is called. One-button alerts complete when dismissed, while the two-button alerts and the
 * prompt return the user's answer.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Jalvelix.Messaging
{
    public class MessageService
    {
        #region MessageService

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MessageService()
        {
        }
        #endregion



        #region ShowMessage

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task ShowMessage(string message)
        {
            // If the localized Ok text is null, the button falls back to the literal text, so the
            // alert always has a dismiss button.
            await App.Current.MainPage.DisplayAlert("Jalvelix", message, Localization.Resources.Ok ?? "ok");
        }
        #endregion



        #region ShowMessageAsync

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task ShowMessageAsync(string title, string message)
        {
            await App.Current.MainPage.DisplayAlert(title, message, Localization.Resources.Ok ?? "ok");
        }

        #endregion



        #region ShowMessageAsync

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task ShowMessageAsync(string message)
        {
            await App.Current.MainPage.DisplayAlert("Jalvelix", message, Localization.Resources.Ok ?? "Ok");
        }

        #endregion



        #region ShowMessageDestructiveAsync

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> ShowMessageDestructiveAsync(string message, bool isDestructive = true)
        {
            // A DisplayAlert with accept and cancel buttons yields true only when the Yes button
            // is tapped, and false when No thanks is tapped.
            var canProceed = await App.Current.MainPage.DisplayAlert("Garage Book", message, Localization.Resources.Yes, Localization.Resources.NoThanks);
            return canProceed;
        }
        #endregion



        #region ShowDeleteMessage

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> ShowDeleteMessage(string message)
        {
            // Works the same as ShowMessageDestructiveAsync: true for Yes, false for No thanks.
            var canProceed = await App.Current.MainPage.DisplayAlert("Garage Book", message, Localization.Resources.Yes, Localization.Resources.NoThanks);
            return canProceed;
        }

        #endregion



        #region ShowPrompt

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<string> ShowPrompt(string message, string placeHolder)
        {
            // The prompt opens empty under the localized maintenance-owing title, and the awaited
            // text is what the user typed, or null when the prompt is cancelled.
            var name = await App.Current.MainPage.DisplayPromptAsync(Localization.Resources.MaintenanceOwingLabel, message, placeholder: placeHolder, initialValue: "");
            return name;
        }
        #endregion
    }
}
