/*
 * Help screen whose email button shows a fixed mail-unavailable alert and whose app tip button
 * does nothing.
 */
using System;
using Jalvelix.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : ContentPage
    {
        public HelpPage()
        {
            InitializeComponent();
        }

        protected async void OnAppTipClicked(object sender, EventArgs e)
        {

        }

        protected async void OnSenEmailClicked(object sender, EventArgs e)
        {

            await DisplayAlert("WE ARE SORRY", "Mail is Unreachable at the moment", "Ok");
        }
    }
}
