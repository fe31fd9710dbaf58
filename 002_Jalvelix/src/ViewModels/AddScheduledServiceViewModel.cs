/*
 * Backs the form for adding or editing a scheduled service. The page binds to Shop, Vehicle and
 * Content, whose setters copy the picked values into the wrapped ScheduledServiceItem. ShopName
 * and VehicleName read those values back from the item. The constructor fixes edit mode and starts
 * a new item due today when none is given. Saving validates the item, then updates or adds it
 * through the service agent, sends newScheduledServiceAdded from the page and closes the modal
 * form.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The scheduled service's form: its title, date and description, the shop and the vehicle picked; a save
    /// tells the scheduled services' list (newScheduledServiceAdded).
    /// </summary>
    public class AddScheduledServiceViewModel : ViewModelBase, ISelectableShopViewModel, ISelectableVehicleViewModel, ISelectableContentViewModel
    {
        #region private field

        /// <summary>
        /// The page shows the validation alert, is the sender of the saved message and is popped
        /// after a save.
        /// </summary>
        AddServicePage2 _Page;
        IServiceAgent _ServiceAgent;
        IShopAgent _ShopAgent;
        ScheduledServiceItem _ScheduledService;
        ShopItem _Shop;
        VehicleItem _Vehicle;
        /// <summary>
        /// Set in the constructor, this flag decides whether a save updates the service or adds it.
        /// </summary>
        bool _IsEditMode;
        ICommand _RefreshShopCommand;
        ICommand _SaveCommand;

        #endregion

        #region public property

        public bool IsEditMode
        {
            get { return _IsEditMode; }
            set { SetProperty(ref _IsEditMode, value); }
        }

        public ScheduledServiceItem ScheduledService
        {
            get { return _ScheduledService; }
            set { SetProperty(ref _ScheduledService, value); }
        }

        #region ISelectableViewModel

        /// <summary>
        /// The shop the service is at.
        /// </summary>
        public ShopItem Shop
        {
            get { return _Shop; }
            set
            {
                // Assigning the shop already held raises no notifications and leaves the item's
                // shop fields untouched.
                if (_Shop == value)
                    return;
                _Shop = value;
                // A null shop clears the item's shop: the id becomes Guid.Empty and the name
                // empty, so a later ExecuteRefreshShopAsync returns at once.
                _ScheduledService.ShopId = value?.Id ?? Guid.Empty;
                _ScheduledService.ShopName = value?.Name ?? string.Empty;
                OnPropertyChanged(nameof(Shop));
                // ShopName reads from the item, not from _Shop, so it is raised here for the page
                // to show the new name.
                OnPropertyChanged(nameof(ShopName));
            }
        }

        /// <summary>
        /// The vehicle the service is for.
        /// </summary>
        public VehicleItem Vehicle
        {
            get { return _Vehicle; }
            set
            {
                if (_Vehicle == value)
                    return;
                _Vehicle = value;
                // The vehicle is copied into the item the same way as the shop, with Guid.Empty
                // and an empty name for null.
                _ScheduledService.VehicleId = value?.Id ?? Guid.Empty;
                _ScheduledService.VehicleName = value?.Name ?? string.Empty;
                OnPropertyChanged(nameof(Vehicle));
                OnPropertyChanged(nameof(VehicleName));
            }
        }

        /// <summary>
        /// The service's description.
        /// </summary>
        public string Content
        {
            get { return _ScheduledService.Description; }
            set
            {
                // A null description is stored as an empty string. There is no equality check, so
                // every set raises Content.
                _ScheduledService.Description = value ?? string.Empty;
                OnPropertyChanged(nameof(Content));
            }
        }

        #endregion

        public string ShopName => _ScheduledService.ShopName;

        public string VehicleName => _ScheduledService.VehicleName;

        #endregion

        public AddScheduledServiceViewModel(AddServicePage2 page, IServiceAgent serviceAgent, IShopAgent shopAgent, bool isEditMode, ScheduledServiceItem service = null)
        {
            _Page = page;
            _ServiceAgent = serviceAgent;
            _ShopAgent = shopAgent;
            _IsEditMode = isEditMode;
            // With no service given, the form edits a new item whose due date starts at today.
            _ScheduledService = service ?? new ScheduledServiceItem { ServiceDueDate = DateTime.Today };
        }

        #region Commands

        /// <summary>
        /// Shows the shop the service is at as it is now.
        /// </summary>
        public ICommand RefreshShopCommand => _RefreshShopCommand ?? (_RefreshShopCommand = new Command(async () => await ExecuteRefreshShopAsync()));

        /// <summary>
        /// Each command is created on its first read, and that same instance is returned after.
        /// </summary>
        public ICommand SaveCommand => _SaveCommand ?? (_SaveCommand = new Command(async () => await ExecuteSaveAsync()));

        async Task ExecuteRefreshShopAsync()
        {
            // With no shop on the item there is nothing to look up.
            if (_ScheduledService.ShopId == Guid.Empty)
                return;

            var shop = await _ShopAgent.GetShopByIdAsync(_ScheduledService.ShopId);
            // A shop no longer found sets Shop to null, which through its setter also clears the
            // item's shop id and name.
            Shop = shop == null ? null : new ShopItem { Shop = shop };
        }

        /// <summary>
        /// Schedules the service, or saves the one edited, when its item holds it as valid; the list shows it.
        /// </summary>
        async Task ExecuteSaveAsync()
        {
            // Validate has to run before IsValid is read. Only the first of the item's errors is
            // shown.
            _ScheduledService.Validate();
            if (!_ScheduledService.IsValid)
            {
                await _Page.DisplayAlert(AppLanguageResources.ScheduledService, _ScheduledService.Errors.First(), AppLanguageResources.Ok);
                return;
            }

            if (_IsEditMode)
                await _ServiceAgent.UpdateScheduledServiceAsync(_ScheduledService.ToEF());
            else
                await _ServiceAgent.AddScheduledServiceAsync(_ScheduledService.ToEF());

            // This message is sent after an edit as well, so the list reloads after either kind of
            // save.
            MessagingCenter.Send(_Page, "newScheduledServiceAdded");
            // The form closes only once the save call has completed. Invalid input returns earlier
            // and keeps it open.
            await _Page.Navigation.PopModalAsync();
        }

        #endregion
    }
}
