using FormsToolkit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.Utilities;
using Jalvelix.IContracts;
using Jalvelix.Services;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiffableScheduledServicePage : ContentPage
    {
        /// <summary>
        /// The view model gets this page's Navigation. The constructor that takes a vehicle runs
        /// this one first and then sets Vehicle.
        /// </summary>
        public DiffableScheduledServicePage()
        {
            InitializeComponent();

            BindingContext = new DiffableScheduledServiceViewModel(ServiceContainer.Resolve<IServiceAgent>(), ServiceContainer.Resolve<IVehicleAgent>(), this, Navigation);
        }

        /// <summary>
        /// The scheduled services of the vehicle.
        /// </summary>
        public DiffableScheduledServicePage(VehicleItem vehicle) : this()
        {
            ((DiffableScheduledServiceViewModel)BindingContext).Vehicle = vehicle;
        }

        /// <summary>
        /// The list shows the scheduled services as they are now; the picker, the vehicles.
        /// </summary>
        protected override void OnAppearing()
        {
            // Services reload before the vehicles refresh. This runs on every return from a pushed
            // page, not only the first time.
            base.OnAppearing();
            ((DiffableScheduledServiceViewModel)BindingContext).ReloadData(true);
            ((DiffableScheduledServiceViewModel)BindingContext).ExecuteRefreshVehicles();
        }

        /// <summary>
        /// A tap on a service opens it in its form, to edit it.
        /// </summary>
        async void ServiceListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast assumes every row is a ScheduledServiceItem; any other item throws
            // InvalidCastException.
            await ((DiffableScheduledServiceViewModel)BindingContext).OpenDetailsCommandAsync((ScheduledServiceItem)e.Item);
        }
    }
}
