/*
 * Backs the scheduled-service screen, holding the service and vehicle lists, a four-entry filter
 * list (All, Upcoming, Past Due, Completed) and the flags that say which groups to show. The
 * constructor sets defaults and then blocks on the service agent's past-due count twice, once for
 * the banner text and once for the Past Due filter label. Filter entries report toggles through a
 * property named UnsavedChangeHandled, and their handlers copy the toggle into the IsShow flags,
 * call LoadServiceAsync and keep the All entry equal to the AND of the other three. Deleting,
 * picking a provider and changing Vehicle also call LoadServiceAsync.
 */
using System;
using System.Linq;
using Jalvelix.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.ComponentModel;
using Jalvelix.Helpers;
using AppResource = Jalvelix.Resources.AppResources;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using static Jalvelix.IContracts.IServiceAgent;
using Jalvelix.IContracts;
using Jalvelix.Pages;
using Color = Xamarin.Forms.Color;

namespace Jalvelix.ViewModels
{
    public partial class ScheduledServiceViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor; it supplies the past-due count and carries out deletes.
        /// </summary>
        IServiceAgent _ServiceAgent;
        IVehicleAgent _VehicleAgent;

        /// <summary>
        /// ServiceBag and VehicleBag start empty in the constructor, and SetupFilterData replaces
        /// FilterBag.
        /// </summary>
        ObservableRangeCollection<ScheduledServiceItem> _ServiceBag;
        ObservableCollection<Category> _FilterBag;
        ObservableRangeCollection<VehicleItem> _VehicleBag;

        bool _NoRecordsFound;
        string _Message;

        /// <summary>
        /// Together with the three IsShow flags below, this is the filter state, and the category
        /// handlers keep it equal to Upcoming AND Past Due AND Completed.
        /// </summary>
        bool _IsShowAll;
        string _ServiceFilterTypeLabelValue;
        /// <summary>
        /// Passed to LoadServiceAsync by the vehicle, delete and picker paths, while the
        /// filter-entry handlers pass the literal 1 instead.
        /// </summary>
        int _FilterType;

        bool _IsShowPastDue;
        bool _IsShowUpcoming;
        bool _IsShowCompleted;
        bool _IsEnabled;

        bool _IsFiltered;
        VehicleItem _Vehicle;

        string _PastDueMessage;

        /// <summary>
        /// Backs AllCategory with Id 0, a different object from the Id 4 All entry in FilterBag; it
        /// has no handler, and its baseline is the value IsShowAll had at construction.
        /// </summary>
        readonly Category cur;
        public string PastDueMessage
        {
            get => _PastDueMessage;
            set => SetProperty(ref _PastDueMessage, value);
        }
        public string ServiceFilterTypeLabelValue
        {
            get => _ServiceFilterTypeLabelValue;
            set => SetProperty(ref _ServiceFilterTypeLabelValue, value);
        }
        public bool IsShowAll
        {
            get => _IsShowAll;
            set => SetProperty(ref _IsShowAll, value);
        }
        public bool IsShowPastDue
        {
            get => _IsShowPastDue;
            set => SetProperty(ref _IsShowPastDue, value);
        }
        public bool IsShowUpcoming
        {
            get => _IsShowUpcoming;
            set => SetProperty(ref _IsShowUpcoming, value);
        }
        public bool IsShowCompleted
        {
            get => _IsShowCompleted;
            set => SetProperty(ref _IsShowCompleted, value);
        }
        public string Message
        {
            get => _Message;
            set => SetProperty(ref _Message, value);
        }
        public bool NoRecordsFound
        {
            get => _NoRecordsFound;
            set => SetProperty(ref _NoRecordsFound, value);
        }
        public ObservableRangeCollection<ScheduledServiceItem> ServiceBag
        {
            get => _ServiceBag;
            set => SetProperty(ref _ServiceBag, value);
        }
        public Category AllCategory => cur;
        public ObservableCollection<Category> FilterBag
        {
            get => _FilterBag;
            set => SetProperty(ref _FilterBag, value);
        }
        public ObservableRangeCollection<VehicleItem> VehicleBag
        {
            get => _VehicleBag;
            set => SetProperty(ref _VehicleBag, value);
        }
        public VehicleItem Vehicle
        {
            get => _Vehicle;
            set => SetProperty(ref _Vehicle, value);
        }
        public int FilterType
        {
            get => _FilterType;
            set => SetProperty(ref _FilterType, value);
        }
        public bool IsEnabled
        {
            get => _IsEnabled;
            set => SetProperty(ref _IsEnabled, value);
        }
        public bool IsFiltered
        {
            get => _IsFiltered;
            set => SetProperty(ref _IsFiltered, value);
        }
        private Color _TableViewSeparatorColor;
        public Color TableViewSeparatorColor
        {
            get => _TableViewSeparatorColor;
            set => SetProperty(ref _TableViewSeparatorColor, value);
        }

        /// <summary>
        /// Past Due and Upcoming start shown, and Completed is never set here, so it keeps the bool
        /// default false. ConfigurePastDueIndicator and SetupFilterData each wait synchronously on
        /// GetPastDueCountAsync, so construction does not finish until the agent has answered
        /// twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScheduledServiceViewModel(IServiceAgent ServiceAgent, IVehicleAgent VehicleAgent, DiffableScheduledServicePage ServicePage)
        {
            _ServiceAgent = ServiceAgent;
            _VehicleAgent = VehicleAgent;
            IsShowAll = false;
            FilterType = 0;
            IsEnabled = false;
            IsFiltered = false;
            // Enable PastDue, and Up coming as default
            IsShowPastDue = true;
            IsShowUpcoming = true;

            TableViewSeparatorColor = Color.FromHex(StyleHelpers.SelectedColor);
            ServiceBag = new ObservableRangeCollection<ScheduledServiceItem>();
            VehicleBag = new ObservableRangeCollection<VehicleItem>();
            // Each Vehicle change notification starts a load with the current FilterType, and the
            // setter returns before that load completes.
            PropertyChanged += async (sender, e) =>
            {
                switch (e.PropertyName)
                {
                    case "Vehicle":
                        await LoadServiceAsync(FilterType);
                        break;
                }
            };

            // Copies IsShowAll, which is false at this point, by value, so later changes to
            // IsShowAll do not reach it.
            cur = new Category
            {
                Id = 0,
                Name = AppResource.service_filter_all,
                UnsavedBaseline = IsShowAll
            };

            IsEnabled = false;
            // Both calls use _ServiceAgent, so they must stay after the agent fields are assigned.
            ConfigurePastDueIndicator();
            SetupFilterData();
        }

        /// <summary>
        /// Picks the banner text from the past-due count. A count of 1 gives the singular resource
        /// and 0 gives null, while any other count, negatives included, gives the plural resource
        /// with "[0]" replaced, so a count of 4 turns "[0]" into "4".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ConfigurePastDueIndicator()
        {
            // Default "Service(s)" to empty also
            PastDueMessage = string.Empty;
            var serviceDueCount = _ServiceAgent.GetPastDueCountAsync().GetAwaiter().GetResult();
            switch (serviceDueCount)
            {
                case 1:
                    PastDueMessage = AppResource.service_past_due;
                    break;
                case 0:
                    PastDueMessage = null;
                    break;
                default:
                    PastDueMessage = AppResource.services_past_due;
                    PastDueMessage = PastDueMessage.Replace("[0]", serviceDueCount.ToString());
                    break;
            }
        }

        /// <summary>
        /// Created on first read and cached in deleteCommand. The parameter must be a
        /// ScheduledServiceItem or the cast throws. Nothing is deleted unless the user accepts the
        /// confirmation, and after the delete the list is loaded again with FilterType.
        /// </summary>
        public ICommand DeleteCommand => deleteCommand ?? (deleteCommand = new Command(async (s) =>
        {
            var scheduledService = (ScheduledServiceItem)s;
            var result = await App.Current.MainPage.DisplayAlert(
                AppResource.msgbox_title_delete_confirmation,
                AppResource.msgbox_content_delete_confirmation,
                AppResource.msgbox_content_delete_confirmation_ok,
                AppResource.msgbox_content_delete_confirmation_cancel);

            if (result)
            {
                var rowsAffected = await _ServiceAgent.DeleteScheduledServiceAsync(scheduledService.ToEF());
                await LoadServiceAsync(FilterType);
            }
        }));

        /// <summary>
        /// Cached in closeCommand and runs ExecuteCloseAsync synchronously.
        /// </summary>
        public ICommand CloseCommand => closeCommand ?? (closeCommand = new Command(() =>
        {
            ExecuteCloseAsync();
        }));

        ICommand closeCommand;

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ExecuteCloseAsync()
        {
        }

        /// <summary>
        /// Cached in pickerCommand; it starts ExecutePickerAsync without waiting for it.
        /// </summary>
        public ICommand SelectedProviderChanged => pickerCommand ?? (pickerCommand = new Command(() =>
        {
            ExecutePickerAsync();
        }));

        ICommand pickerCommand;

        /// <summary>
        /// Disables the view and clears NoRecordsFound before the label is rebuilt and the load
        /// runs. Because the method is async void, its caller cannot see when it finishes or
        /// whether it fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        async void ExecutePickerAsync()
        {
            IsEnabled = false;
            NoRecordsFound = false;
            ConfigureFilterName();
            await LoadServiceAsync(FilterType);
        }

        /// <summary>
        /// Replaces FilterBag with four entries in display order, All (Id 4), Upcoming (Id 1), Past
        /// Due (Id 3) and Completed (Id 2), each seeded with a copy of the matching IsShow flag.
        /// The All handler and DisableAll find entries by these Ids, not by list position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetupFilterData()
        {
            // Load up all beforehand
            // This would save time
            FilterBag = new ObservableCollection<Category>();
            var _All = new Category
            {
                Id = 4,
                Name = AppResource.service_filter_all,
                UnsavedBaseline = IsShowAll
            };
            FilterBag.Add(_All);

            var _Upcoming = new Category
            {
                Id = 1,
                Name = AppResource.service_filter_upcoming,
                UnsavedBaseline = IsShowUpcoming
            };
            FilterBag.Add(_Upcoming);

            // A second blocking call for the count, which the tab label uses directly: 1 gives "1
            // Service Past Due", while 0 or 5 give "0 Services Past Due" or "5 Services Past Due".
            var serviceDueCount = _ServiceAgent.GetPastDueCountAsync().GetAwaiter().GetResult();
            string label, title;
            if (serviceDueCount == 1)
            {
                title = AppResource.service_filter_past_due;
                label = "1 Service Past Due";
            }
            else
            {
                title = AppResource.services_filter_past_due;
                label = $"{serviceDueCount} Services Past Due";
            }

            // Display message accordingly depending on number of Past Due items
            var _PastDue = new Category
            {
                Id = 3,
                Name = title,
                TabLabel = label,
                UnsavedBaseline = IsShowPastDue,
                ShowPastDueIcon = true
            };
            FilterBag.Add(_PastDue);
            var _Completed = new Category
            {
                Id = 2,
                Name = AppResource.service_filter_completed,
                UnsavedBaseline = IsShowCompleted
            };
            FilterBag.Add(_Completed);

            // Setup Event Handlers
            _All.PropertyChanged += async (sender, e) =>
            {
                if (!string.Equals(e.PropertyName.ToLower(), "unsavedchangehandled")) return;
                if (_All.UnsavedBaseline == false)
                {
                    IsShowUpcoming = false;
                    IsShowPastDue = false;
                    IsShowCompleted = false;
                    IsShowAll = false;
                }
                else
                {
                    IsShowUpcoming = true;
                    IsShowPastDue = true;
                    IsShowCompleted = true;
                    IsShowAll = true;
                }
                // Loads with 1, not FilterType, as the other three handlers also do.
                await LoadServiceAsync(1);
                FilterBag.Where(tc => tc.Id == 1).ForEach(tc => tc.UnsavedBaseline = IsShowUpcoming);
                FilterBag.Where(tc => tc.Id == 3).ForEach(tc => tc.UnsavedBaseline = IsShowPastDue);
                FilterBag.Where(tc => tc.Id == 2).ForEach(tc => tc.UnsavedBaseline = IsShowCompleted);
                // Connect Unsaved changes to the the rest of the elements (Upcoming, PastDue, Completed)
                _All.ResetStateHandlerStatus();
            };
            // A toggle here recomputes All as the AND of the three flags, so with Upcoming and
            // Past Due on but Completed off, IsShowAll and the All entry both become false. The
            // handler state of this entry and of All is reset afterwards.
            _Upcoming.PropertyChanged += async (sender, e) =>
            {
                if (!string.Equals(e.PropertyName.ToLower(), "unsavedchangehandled")) return;
                IsShowUpcoming = _Upcoming.UnsavedBaseline;
                await LoadServiceAsync(1);
                IsShowAll = _All.UnsavedBaseline = (IsShowUpcoming & IsShowCompleted & IsShowPastDue);
                // Connect Unsaved changes to the the rest of the elements (Upcoming, PastDue, Completed)
                _Upcoming.ResetStateHandlerStatus();
                _All.ResetStateHandlerStatus();
            };
            // Same pattern as Upcoming, driving IsShowPastDue.
            _PastDue.PropertyChanged += async (sender, e) =>
            {
                if (!string.Equals(e.PropertyName.ToLower(), "unsavedchangehandled")) return;
                IsShowPastDue = _PastDue.UnsavedBaseline;
                await LoadServiceAsync(1);
                IsShowAll = _All.UnsavedBaseline = (IsShowUpcoming & IsShowCompleted & IsShowPastDue);
                // Connect Unsaved changes to the the rest of the elements (Upcoming, PastDue, Completed)
                _PastDue.ResetStateHandlerStatus();
                _All.ResetStateHandlerStatus();
            };
            // Same pattern again, driving IsShowCompleted.
            _Completed.PropertyChanged += async (sender, e) =>
            {
                if (!string.Equals(e.PropertyName.ToLower(), "unsavedchangehandled")) return;
                IsShowCompleted = _Completed.UnsavedBaseline;
                await LoadServiceAsync(1);
                IsShowAll = _All.UnsavedBaseline = (IsShowUpcoming & IsShowCompleted & IsShowPastDue);
                // Connect Unsaved changes to the the _All data element 
                _Completed.ResetStateHandlerStatus();
                _All.ResetStateHandlerStatus();
            };
        }

        /// <summary>
        /// The checks run from widest to narrowest: IsShowAll, or all three flags set, gives the
        /// All label, then each pair joined by " &amp; " with Past Due first, then single groups.
        /// With only Upcoming and Completed on, the label reads Upcoming &amp; Completed. With no
        /// flag set, the label keeps its previous value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ConfigureFilterName()
        {
            if (IsShowAll)
            {
                ServiceFilterTypeLabelValue = AppResource.service_filter_all;
            }
            else if (IsShowUpcoming && IsShowPastDue && IsShowCompleted)
            {
                ServiceFilterTypeLabelValue = AppResource.service_filter_all;
            }
            else if (IsShowPastDue && IsShowUpcoming)
            {
                ServiceFilterTypeLabelValue = $"{AppResource.service_filter_past_due} & {AppResource.service_filter_upcoming}";
            }
            else if (IsShowPastDue && IsShowCompleted)
            {
                ServiceFilterTypeLabelValue = $"{AppResource.service_filter_past_due} & {AppResource.service_filter_completed}";
            }
            else if (IsShowUpcoming && IsShowCompleted)
            {
                ServiceFilterTypeLabelValue = $"{AppResource.service_filter_upcoming} & {AppResource.service_filter_completed}";
            }
            else if (IsShowUpcoming)
            {
                ServiceFilterTypeLabelValue = AppResource.service_filter_upcoming;
            }
            else if (IsShowPastDue)
            {
                ServiceFilterTypeLabelValue = AppResource.service_filter_past_due;
            }
            else if (IsShowCompleted)
            {
                ServiceFilterTypeLabelValue = AppResource.service_filter_completed;
            }
        }

        /// <summary>
        /// Clears the baseline of each entry matched by Ids 4, 1, 2 and 3 but leaves the IsShow
        /// flags unchanged, and an Id with no entry is simply skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DisableAll()
        {
            // Don't want this to keep triggering the OnUnsaveChanged event
            FilterBag.Where(tc => tc.Id == 4).ForEach(tc => tc.UnsavedBaseline = false);
            FilterBag.Where(tc => tc.Id == 1).ForEach(tc => tc.UnsavedBaseline = false);
            FilterBag.Where(tc => tc.Id == 2).ForEach(tc => tc.UnsavedBaseline = false);
            FilterBag.Where(tc => tc.Id == 3).ForEach(tc => tc.UnsavedBaseline = false);
        }
        /// <summary>
        /// Cache for DeleteCommand, filled on first read.
        /// </summary>
        ICommand deleteCommand;
    }
}
