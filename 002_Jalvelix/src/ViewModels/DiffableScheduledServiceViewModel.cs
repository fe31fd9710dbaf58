/*
 * Drives a scheduled-service list page: it holds the filter categories, the vehicle and service
 * collections and the status flags, and asks the page to act by raising events instead of loading
 * data itself. Messages from the edit page and user actions all end in one of two events.
 * ScheduledServiceDataChanged asks for a reload, with true after a new service was added and false
 * when only the filter changed. CellItemChanged carries formatted changed items after a completed
 * job is saved. SetupFilterData must run before anything calls DisableAll, because _FilterBag is
 * null until then.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using FormsToolkit;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Utilities;
using Xamarin.Forms;
using EditScheduledServicePage = Jalvelix.Pages.AddServicePage2;

namespace Jalvelix.ViewModels
{
    public partial class DiffableScheduledServiceViewModel : ViewModelBase
    {
        private IServiceAgent _ServiceAgent;
        private IVehicleAgent _VehicleAgent;
        private INavigation _navigation;
		private ObservableRangeCollection<ScheduledServiceItem> _ServiceBag;

		private ObservableCollection<Category> _FilterBag;
		private ObservableRangeCollection<VehicleItem> _VehicleBag;
		private bool _NoRecordsFound;
        /// <summary>
        /// A fixed category exposed through AllCategory; every filter handler awaits its ToggleFile
        /// with the tapped category. It is a separate object from the "All" entry that
        /// SetupFilterData puts in FilterBag.
        /// </summary>
        private readonly Category _AllCategory = new Category() { Name = "All", Color = "#000000", Enum = ServiceFilterType.All };
		private string _Message;
        /// <summary>
        /// Starts at All; ConfigureFilterName builds the label text from this field.
        /// </summary>
        private ServiceFilterType _ServiceFilterType = ServiceFilterType.All;
        private bool _IsShowAll;
        private string _ServiceFilterTypeLabelValue;
        private bool _IsShowPastDue;
        private bool _IsShowUpcoming;
        private bool _IsShowCompleted;
        private bool _IsEnabled;
        private bool _IsFiltered;
        private VehicleItem _Vehicle;
        private string _PastDueMessage;
        private ICommand deleteCommand;
        private ICommand closeCommand;
        private ICommand pickerCommand;

        /// <summary>
        /// Raised by Update with the formatted result of the items sent in a "CompletedJobSaved"
        /// message.
        /// </summary>
        public event EventHandler<List<ChangedMediaItem>> CellItemChanged;
        /// <summary>
        /// Raised by ReloadData; the flag is true when a service was added and false when only the
        /// filter or picker changed.
        /// </summary>
        public event EventHandler<bool> ScheduledServiceDataChanged;

        #region Properties
        public string PastDueMessage
        {
            set { SetProperty(ref _PastDueMessage, value); }
        }

        public string ServiceFilterTypeLabelValue
        {
            get { return _ServiceFilterTypeLabelValue; }
            set { SetProperty(ref _ServiceFilterTypeLabelValue, value); }
        }

        public bool IsShowAll
        {
            set { SetProperty(ref _IsShowAll, value); }
        }

        public bool IsShowPastDue
        {
            set { SetProperty(ref _IsShowPastDue, value); }
        }

        public bool IsShowUpcoming
        {
            set { SetProperty(ref _IsShowUpcoming, value); }
        }

        public bool IsShowCompleted
        {
            set { SetProperty(ref _IsShowCompleted, value); }
        }

        public string Message
        {
            set { SetProperty(ref _Message, value); }
        }

        public bool NoRecordsFound
        {
            set { SetProperty(ref _NoRecordsFound, value); }
        }

		public ObservableRangeCollection<ScheduledServiceItem> ServiceBag
		{
			get { return _ServiceBag; }
			set { SetProperty(ref _ServiceBag, value); }
		}

        public Category AllCategory
        {
            get { return _AllCategory; }
        }

		public ObservableCollection<Category> FilterBag
		{
			get { return _FilterBag; }
			set { SetProperty(ref _FilterBag, value); }
		}

        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get { return _VehicleBag; }
            set { SetProperty(ref _VehicleBag, value); }
        }

        public VehicleItem Vehicle
        {
            get { return _Vehicle; }
            set { SetProperty(ref _Vehicle, value); }
        }

        public ServiceFilterType ServiceFilterType
		{
			get { return _ServiceFilterType; }
			set { SetProperty(ref _ServiceFilterType, value); }
		}

		public bool IsEnabled
		{
			set { SetProperty(ref _IsEnabled, value); }
		}


        public bool IsFiltered
        {
            set { SetProperty(ref _IsFiltered, value); }
        }
        #endregion
        #region Constructors and Init
        /// <summary>
        /// Each Subscribe is preceded by an Unsubscribe for the same subscriber and message, so
        /// this instance keeps at most one handler per message.
        /// </summary>
        public DiffableScheduledServiceViewModel(IServiceAgent ServiceAgent, IVehicleAgent VehicleAgent, DiffableScheduledServicePage ServicePage, INavigation navigation)
        {
            try
            {
                _ServiceAgent = ServiceAgent;
                _VehicleAgent = VehicleAgent;
                _navigation = navigation;
                MessagingCenter.Unsubscribe<EditScheduledServicePage>(this, "newScheduledServiceAdded");
                MessagingCenter.Unsubscribe<EditScheduledServicePage, List<ChangedMediaItem>>(this, "CompletedJobSaved");
                // The edit page sends the changed items with this message, and they are passed on
                // through Update and CellItemChanged.
                MessagingCenter.Subscribe<EditScheduledServicePage, List<ChangedMediaItem>>(this, "CompletedJobSaved", (sender, args) => { Update(args); });
                MessagingCenter.Unsubscribe<EditScheduledServicePage>(this, "newScheduledServiceAdded");
                // A newly added service asks for a reload with dataChanged true.
                MessagingCenter.Subscribe<EditScheduledServicePage>(this, "newScheduledServiceAdded", (sender) => { ReloadData(true); });
                ConfigureServices(ServicePage);
            }
            catch (Exception)
            {
            }

        }

        #endregion
        #region ICommands Callbacks
        public ICommand DeleteCommand
        {
            // Built on first access and cached in the field, so every later read returns the same
            // command instance.
            get { return deleteCommand ?? (deleteCommand = new AsyncCommand<ScheduledServiceItem>(DeleteAsync)); }
        }

        public ICommand CloseCommand
        {
            get { return closeCommand ?? (closeCommand = new AsyncCommand(CloseAsync)); }
        }

        /// <summary>
        /// Bound to a picker; it shares the cached pickerCommand field and runs ExecutePickerAsync.
        /// </summary>
        public ICommand SelectedProviderChanged
        {
            get { return pickerCommand ?? (pickerCommand = new Command(ExecutePickerAsync)); }
        }
        #endregion
        #region Command Callback
        /// <summary>
        /// Waits 200 ms, then rebuilds every filter category, which also sets IsFiltered back to
        /// false, and asks for a reload without a data change. As an async void method, its
        /// exceptions never reach the caller.
        /// </summary>
        private async void ExecutePickerAsync()
        {
			await Task.Delay(200);
			SetupFilterData();
            ReloadData(false);
        }
        #endregion
        #region Functions
        /// <summary>
        /// Builds four new categories, each with its own handler, and replaces FilterBag, dropping
        /// the previous category objects.
        /// </summary>
        public void SetupFilterData()
        {
            IsFiltered = false;
            var _All = new Category
            {
                Name = "All",
                Enum = ServiceFilterType.All
            };

            var _Upcoming = new Category
            {
                Name = "Upcoming",
                Enum = ServiceFilterType.Upcoming
            };

            var _PastDue = new Category
            {
                Name = "Past Due",
                Enum = ServiceFilterType.PastDue
            };
            var _Completed = new Category
            {
                Name = "Completed",
                Enum = ServiceFilterType.Completed
            };

            // Reacts only to IsTrue changes. DisableAll first resets every category, then this one
            // is recolored. ConfigureFilterName and the ReloadData(false) event run before
            // ServiceFilterType takes tc.Enum, so both see the filter type that was set before
            // this tap.
            _All.PropertyChanged += async (sender, e) => 
            {
                if (e.PropertyName == "IsTrue")
			    {
				    IsFiltered = true;
				    var tc = sender as Category;
					    DisableAll();
					    tc.Color = "#000000";
					    ConfigureFilterName();
					    ReloadData(false);
					    tc.TextColor = "White";
					    ServiceFilterType = tc.Enum;
            	    await _AllCategory.ToggleFile(tc);
			    }
            };
            
            // Same steps as the All handler, attached to the Upcoming category.
            _Upcoming.PropertyChanged += async (sender, e) => 
            {
                if (e.PropertyName == "IsTrue")
			    {
				    IsFiltered = true;
				    var tc = sender as Category;
					    DisableAll();
					    tc.Color = "#000000";
					    ConfigureFilterName();
					    ReloadData(false);
					    tc.TextColor = "White";
					    ServiceFilterType = tc.Enum;
				    await _AllCategory.ToggleFile(tc);
			    }
            };
            
            // Same steps as the All handler, attached to the Past Due category.
            _PastDue.PropertyChanged += async (sender, e) => 
            {
                if (e.PropertyName == "IsTrue")
			    {
				    IsFiltered = true;
				    var tc = sender as Category;
					    DisableAll();
					    tc.Color = "#000000";
					    ConfigureFilterName();
					    ReloadData(false);
					    tc.TextColor = "White";
					    ServiceFilterType = tc.Enum;
				    await _AllCategory.ToggleFile(tc);
			    }
            };
            
            // Same steps as the All handler, attached to the Completed category.
            _Completed.PropertyChanged += async (sender, e) => 
            {
                if (e.PropertyName == "IsTrue")
			    {
				    IsFiltered = true;
				    var tc = sender as Category;
					    DisableAll();
					    tc.Color = "#000000";
					    ConfigureFilterName();
					    ReloadData(false);
					    tc.TextColor = "White";
					    ServiceFilterType = tc.Enum;
				    await _AllCategory.ToggleFile(tc);
			    }
            };

            // The categories are listed in the order All, Upcoming, Past Due, Completed; assigning
            // the property raises a change notification for bindings.
            FilterBag = new ObservableCollection<Category>()
            {
                _All, _Upcoming, _PastDue, _Completed
            };
        }

        /// <summary>
        /// Turns the current enum name into label text. For example, PastDue gives "PastDue", which
        /// has no underscore and stays as it is, while All is replaced by "Display Past Due,
        /// Upcoming and Completed". With a single name, OfType and Join leave that one string
        /// unchanged.
        /// </summary>
        private void ConfigureFilterName()
        {
            var ListOfFilters = new string[] { _ServiceFilterType.ToString() };
            ListOfFilters = ListOfFilters.OfType<String>().ToArray();
            _ServiceFilterTypeLabelValue = String.Join(",", ListOfFilters);
            _ServiceFilterTypeLabelValue = _ServiceFilterTypeLabelValue.Replace("_", " ");
            ServiceFilterTypeLabelValue = _ServiceFilterTypeLabelValue == "All" ? "Display Past Due, Upcoming and Completed" : _ServiceFilterTypeLabelValue;
        }

		/// <summary>
		/// Resets every category in _FilterBag to black text, a silver background and IsTrue false;
		/// it throws if SetupFilterData has not yet filled _FilterBag.
		/// </summary>
		private void DisableAll()
		{
            foreach (var item in _FilterBag)
            {
                item.TextColor = "#000000";
                item.Color = "Silver";
                item.IsTrue = false;
            }
		}

		/// <summary>
		/// The items pass through JalvelixUtils.Format before they are raised; with no subscribers,
		/// nothing happens.
		/// </summary>
		public void Update(List<ChangedMediaItem> ChangedMediaItems)
		{
            CellItemChanged?.Invoke(this, JalvelixUtils.Format(ChangedMediaItems));
		}

		public void ReloadData(bool dataChanged)
		{
            // Only raises the event; the subscriber does the actual reloading.
            ScheduledServiceDataChanged?.Invoke(this, dataChanged);
		}

		/// <summary>
		/// Copies title, description, shop, due date and vehicle from r into a new scheduled
		/// service and saves it through the service agent. As an async void method, failures are
		/// not reported to the caller.
		/// </summary>
		private async void SaveAs(ScheduledServiceItem r)
        {
            int scheduledServiceId = await _ServiceAgent.AddScheduledServiceAsync(new EF.Models.ScheduledService()
            {
                Title = r.Title,
                Description = r.Description,
                ShopId = r.ShopId,
                ServiceDueDate = r.ServiceDueDate,
                VehicleId = r.VehicleId
            });

            // Only a nonzero returned id closes the page; on zero the page stays open.
            if (scheduledServiceId != 0)
            {
                await CloseAsync();
            }
        }
        #endregion
    }
}
