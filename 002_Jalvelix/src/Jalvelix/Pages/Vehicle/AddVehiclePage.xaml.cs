/*
 * Builds the add or edit vehicle page: the mode and vehicle pass straight to
 * AddVehiclePageViewModel, which receives the vehicle agent and Navigation.
 */
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    /// <summary>
    /// Adds a vehicle to the garage, or edits one.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddVehiclePage : ContentPage
    {
        /// <summary>
        /// With the defaults it is add mode with no vehicle.
        /// </summary>
        public AddVehiclePage(bool isEditMode = false, VehicleItem vehicle = null)
        {
            InitializeComponent();

            // The initializer assigns SoundPlayer after the view model's constructor has run, so
            // that constructor cannot use it yet.
            BindingContext = new AddVehiclePageViewModel(Navigation, ServiceContainer.Resolve<IVehicleAgent>(), isEditMode, vehicle)
            {
                SoundPlayer = DependencyService.Get<IiOSSound>()
            };
        }
    }
}
