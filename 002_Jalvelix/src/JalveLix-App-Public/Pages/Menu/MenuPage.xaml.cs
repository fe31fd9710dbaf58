using FormsToolkit;
using Plugin.InAppBilling;
using Plugin.Media;
using Syncfusion.SfChart.XForms;
using Syncfusion.XForms.Buttons;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;
using Jalvelix.Views;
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
        }

        void Vetlist_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (sender is Xamarin.Forms.ListView sendor)
            {
                if (sendor.SelectedItem != null)
                    VM.Pages.SelectedCar = sendor.SelectedItem as CarItem;

                if (VM.Pages.SelectedCar != null)
                {
                    MainThread.InvokeOnMainThreadAsync(() => Navigation.PushAsync(new CarPage(false, VM.Pages.SelectedCar))).SafeFireAndForget(onException: (ex) => VM.Pages.SelectedCar = null);
                }
            }
        }

        protected override void OnAppearing()
        {
            if (VM.Pages.Settings != null)
                VM.Pages.Settings.AppearingCount = 0;

            base.OnAppearing();
            RenderPage();
        }
    }
}
