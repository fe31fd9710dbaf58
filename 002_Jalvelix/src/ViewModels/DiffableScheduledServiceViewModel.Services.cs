using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Enums;
using Jalvelix.Helpers;
using Jalvelix.Models;
using Jalvelix.Pages;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public partial class DiffableScheduledServiceViewModel
    {
        private ObservableRangeCollection<ShopItem> _ShopBag;

        #region Properties

        /// <summary>
        /// The page's list: the scheduled services of the vehicle, their past-due count and their delete.
        /// </summary>
        public ScheduledServiceViewModel Services { get; private set; }

        /// <summary>
        /// The shops that the scheduled services are at.
        /// </summary>
        public ObservableRangeCollection<ShopItem> ShopBag
        {
            get { return _ShopBag; }
            set { SetProperty(ref _ShopBag, value); }
        }

        public ObservableRangeCollection<VehicleItem> Vehicles => _VehicleBag;

        public ObservableCollection<Category> Filters => _FilterBag;

        public bool IsEditMode { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// The list shows what this view model asks for: the vehicle chosen, the filter chosen, the data again when it changed.
        /// </summary>
        private void ConfigureServices(DiffableScheduledServicePage servicePage)
        {
            Services = new ScheduledServiceViewModel(_ServiceAgent, _VehicleAgent, servicePage);
            ServiceBag = Services.ServiceBag;
            VehicleBag = new ObservableRangeCollection<VehicleItem>();
            ShopBag = new ObservableRangeCollection<ShopItem>();
            SetupFilterData();

            PropertyChanged += (sender, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(Vehicle):
                        Services.Vehicle = _Vehicle;
                        break;
                    case nameof(ServiceFilterType):
                        Services.IsShowPastDue = _ServiceFilterType == ServiceFilterType.All || _ServiceFilterType == ServiceFilterType.PastDue || _ServiceFilterType == ServiceFilterType.PastDueAndUpcoming;
                        Services.IsShowUpcoming = _ServiceFilterType == ServiceFilterType.All || _ServiceFilterType == ServiceFilterType.Upcoming || _ServiceFilterType == ServiceFilterType.PastDueAndUpcoming;
                        Services.IsShowCompleted = _ServiceFilterType == ServiceFilterType.All || _ServiceFilterType == ServiceFilterType.Completed;
                        Services.SelectedProviderChanged.Execute(null);
                        break;
                }
            };

            ScheduledServiceDataChanged += (sender, dataChanged) =>
            {
                if (dataChanged)
                    Services.SelectedProviderChanged.Execute(null);
            };
        }

        /// <summary>
        /// Deletes the scheduled service after the person's confirmation (the list's delete).
        /// </summary>
        private Task DeleteAsync(ScheduledServiceItem scheduledService)
        {
            Services.DeleteCommand.Execute(scheduledService);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Closes the page in front of the list (the filter).
        /// </summary>
        private async Task CloseAsync()
        {
            await _navigation.PopAsync();
        }

        /// <summary>
        /// The shops that the scheduled services are at, for the filter.
        /// </summary>
        public async void ExecuteRefreshShops()
        {
            var services = await _ServiceAgent.GetScheduledServicesAsync();
            ShopBag.ReplaceRange(services.Where(s => s.Shop != null).GroupBy(s => s.ShopId).Select(g => new ShopItem { Shop = g.First().Shop }));
        }

        /// <summary>
        /// The vehicles, for the filter.
        /// </summary>
        public async void ExecuteRefreshVehicles()
        {
            var vehicles = await _VehicleAgent.GetVehiclesAsync();
            VehicleBag.ReplaceRange(vehicles.Select(v => new VehicleItem(v)));
        }

        /// <summary>
        /// The person chooses the filter.
        /// </summary>
        public Task RefreshForFilterChange(Category filter)
        {
            filter.IsTrue = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the scheduled service in its form, to edit it.
        /// </summary>
        public async Task OpenDetailsCommandAsync(ScheduledServiceItem scheduledService)
        {
            await _navigation.PushModalAsync(new NavigationPage(new AddServicePage2(true, scheduledService)));
        }

        #endregion
    }
}
