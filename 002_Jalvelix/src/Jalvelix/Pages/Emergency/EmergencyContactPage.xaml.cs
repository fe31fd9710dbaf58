/*
 * Lists emergency contacts and opens an edit page for the one chosen. Each time the page appears
 * it binds a new EmergencyViewModel built on the contact agent from the service container. The
 * selection is cleared after every tap or push so the same row can be chosen again.
 */
using System;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Resources.Texts;
using Jalvelix.Services;
using Jalvelix.Utilities;
using Jalvelix.Utilities.Helper;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyContactPage : ContentPage
    {
        public EmergencyContactPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears any selection left on the tapped row so it does not stay highlighted.
        /// </summary>
        void EmergencyContactListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (EmergencyContactListView.SelectedItem != null)
                EmergencyContactListView.SelectedItem = null;
        }

        void EmergencyContactListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            if (e.SelectedItem != null)
            {
                Navigation.PushAsync(new EditEmergencyContactsPage((EmergencyContactItem)e.SelectedItem));

                // Setting null raises ItemSelected again with a null item, which the check above
                // skips, so no second page is pushed.
                EmergencyContactListView.SelectedItem = null;
            }
        }

        protected override async void OnAppearing()
        {
            var EmergencyContact = ServiceContainer.Resolve<IEmergencyContactAgent>();
            BindingContext = new EmergencyViewModel(EmergencyContact);
        }
    }
}
