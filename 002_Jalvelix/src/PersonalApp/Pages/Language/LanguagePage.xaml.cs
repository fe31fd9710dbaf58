/*
 * Lets the user pick a language. Each new picker choice is read as a culture name and passed to
 * the platform ILocalize service as the new locale, and the page is then popped.
 */
using System;
using System.Globalization;
using Jalvelix.IContracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class LanguagePage : ContentPage
    {
        public LanguagePage()
        {
            InitializeComponent();

            PickerLanguages.SelectedIndexChanged += PickerLanguages_SelectedIndexChanged;
        }

        private void PickerLanguages_SelectedIndexChanged(object sender, EventArgs e)
        {
            DependencyService.Get<ILocalize>().SetLocale(new CultureInfo((string)PickerLanguages.SelectedItem));
            Navigation.PopAsync();
        }
    }
}
