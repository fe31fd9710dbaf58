/*
 * Drives the main menu. Configure fills MenuBag with four entries and links each one to the page
 * it opens. GoToPageAsync pushes that page onto the navigation stack for a given entry. MenuBag is
 * null until Configure runs, so Configure must be called before the bag is bound or indexed.
 */
using Jalvelix.IContracts;
using FormsToolkit;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class MainMenuViewModel : ViewModelBase
    {
        INavigation _Navigation;
        public Helpers.ObservableRangeCollection<MenuElement> _MenuBag;

        public Helpers.ObservableRangeCollection<MenuElement> MenuBag { get { return _MenuBag; } set { _MenuBag = value; OnPropertyChanged("MenuBag"); } }

        public MainMenuViewModel(INavigation navigation)
        {
            _Navigation = navigation;
        }

        public void Configure()
        {
            // All four entries get the same tag and parent value, 0.
            uint tag = 0;
            uint parent = 0;

            MenuBag = new Helpers.ObservableRangeCollection<MenuElement>(new List<MenuElement>
            {
                new MenuElement(tag, parent, "ico_menu_maintenance.png", "MAINTENANCE RECORDS"),
                new MenuElement(tag, parent, "ico_menu_vehicles.png", "VEHICLES"),
                new MenuElement(tag, parent, "ico_menu_info.png", "INFO"),
                new MenuElement(tag, parent, "ico_menu_settings.png", "SETTINGS"),
            });

            // These indexes follow the order of the list above. If an entry is inserted or moved,
            // these assignments must move with it, or an entry will open another entry's page.
            MenuBag[0].IsNavigationNeeded = true;
            MenuBag[0].PageName = ViewModelLocator.MaintenancePage;

            MenuBag[1].IsNavigationNeeded = true;
            MenuBag[1].PageName = ViewModelLocator.ManageVehiclePage;

            MenuBag[2].IsNavigationNeeded = true;
            MenuBag[2].PageName = ViewModelLocator.InformationPage;

            MenuBag[3].IsNavigationNeeded = true;
            MenuBag[3].PageName = ViewModelLocator.SettingsPage;
        }

        /// <summary>
        /// The vehicle chosen from the menu, whose form it opens.
        /// </summary>
        public VehicleItem SelectedCar { get; set; }

        /// <summary>
        /// Opens the page that the element leads to.
        /// </summary>
        public async Task GoToPageAsync(MenuElement element)
        {
            // PageName is called, so each push builds a new page instance. Entries without the
            // flag do nothing.
            if (element.IsNavigationNeeded)
                await _Navigation.PushAsync(element.PageName());
        }
    }
}
