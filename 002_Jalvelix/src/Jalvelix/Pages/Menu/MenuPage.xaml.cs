/*
 * Code-behind for the main menu, where a tapped list entry either opens AddVehiclePage in edit
 * mode for a vehicle or is handed to the view model's GoToPageAsync for a menu element. Navigation
 * is started on the main thread and not awaited. SafeFireAndForget passes any failure to a
 * callback that clears the selection.
 */
using AsyncAwaitBestPractices;
using FormsToolkit;
using Syncfusion.XForms.Buttons;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();

            BindingContext = new MainMenuViewModel(Navigation);
        }

        void Vetlist_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (sender is Xamarin.Forms.ListView sendor)
            {
                if (sendor.SelectedItem != null)
                    VM.SelectedCar = sendor.SelectedItem as VehicleItem;

                if (VM.SelectedCar != null)
                {
                    // The callback resets SelectedCar only if the navigation throws, so a later
                    // tap does not reuse a stale vehicle.
                    MainThread.InvokeOnMainThreadAsync(() => Navigation.PushAsync(new AddVehiclePage(true, VM.SelectedCar))).SafeFireAndForget(onException: (ex) => VM.SelectedCar = null);
                }

                // This check runs independently of the vehicle branch. A selected MenuElement is
                // routed through GoToPageAsync, and on failure the list's selection is cleared.
                if (sendor.SelectedItem is MenuElement element)
                    MainThread.InvokeOnMainThreadAsync(() => VM.GoToPageAsync(element)).SafeFireAndForget(onException: (ex) => sendor.SelectedItem = null);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            RenderPage();
        }
    }
}
