/*
 * Backs the vehicle-insurance list page: it loads insurances from the injected agent into a
 * bindable collection, sets an empty-list flag and a localized message, and exposes a delete
 * command for each row. Deleting asks for confirmation, calls the agent with a VehicleInsurance
 * carrying only the row's Id, and on success sends the refresh message the constructor subscribed
 * to, which reloads the list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.Helpers;
using Jalvelix.Services;
using Jalvelix.Models;
using FormsToolkit;
using Jalvelix.EF.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Jalvelix.IContracts;
namespace Jalvelix.ViewModels
{
    public class VehicleInsurancePageViewModel : ViewModelBase
    {
        private IVehicleInsuranceAgent _VehicleInsuranceAgent;
        private ObservableRangeCollection<VehicleInsuranceItem> _InsuranceBag;
        private bool _NoRecordsFound;
        private string _Message;
        public string Message
        {
            get => _Message;
            set
            {
                if (_Message != value)
                {
                    _Message = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool NoRecordsFound { get => _NoRecordsFound; set { if (_NoRecordsFound != value) { _NoRecordsFound = value; OnPropertyChanged(); } } }
        public ObservableRangeCollection<VehicleInsuranceItem> InsuranceBag
        {
            get => _InsuranceBag;
            // Always notifies, unlike the other two setters, so each reload rebinds the list.
            set
            {
                _InsuranceBag = value;
                OnPropertyChanged();
            }
        }

        public VehicleInsurancePageViewModel(IVehicleInsuranceAgent VehicleInsuranceAgent)
        {
            _VehicleInsuranceAgent = VehicleInsuranceAgent;

            // Any Send of RefreshVehicleInsurancesList from an instance of this class, such as the
            // delete below, reloads through LoadVehicleInsurancesAsync.
            MessagingCenter.Subscribe<VehicleInsurancePageViewModel>(this, MessagingServiceMessages.RefreshVehicleInsurancesList, async (sender) => await LoadVehicleInsurancesAsync());
        }

        /// <summary>
        /// The vehicle insurances that are not deleted, with their vehicles' and companies' names; the page
        /// shows them again each time it appears.
        /// </summary>
        public async Task LoadVehicleInsurancesAsync()
        {
            var insurances = await _VehicleInsuranceAgent.GetVehicleInsurancesAsync();

            // Each record is wrapped in a VehicleInsuranceItem, and the whole collection is
            // replaced on every load.
            InsuranceBag = new ObservableRangeCollection<VehicleInsuranceItem>(insurances.Select(i => new VehicleInsuranceItem { VehicleInsurance = i }));
            BagCount = _InsuranceBag.Count;
            NoRecordsFound = BagCount == 0;
            // Message holds the localized NoRecordsFound text only for an empty list, and is
            // otherwise an empty string.
            Message = _NoRecordsFound ? ResxLocalizationService.GetStringResource("NoRecordsFound") : string.Empty;
        }
        private ICommand deleteCommand;
        /// <summary>
        /// Built on first use and cached; the command parameter must be a VehicleInsuranceItem, or
        /// the cast throws.
        /// </summary>
        public ICommand DeleteCommand => deleteCommand ?? (deleteCommand = new Command(async (r) => await Execute((VehicleInsuranceItem)r)));
        private async Task Execute(VehicleInsuranceItem r)
        {
            // Skipped entirely while IsBusy is set; otherwise the user must confirm an alert that
            // shows the record's Id.
            if (!IsBusy)
            {
                var answer = await App.Current.MainPage.DisplayAlert("تأكيد حذف بيانات التأمين", "هل انت متأكد من حذف بيانات التأمين رقم " + r.Id + " ؟", "حذف", "إلغاء");
                if (answer == true)
                {
                    try
                    {
                        IsBusy = true;
                        var request = new VehicleInsurance();
                        request.Id = r.Id;
                        // The agent's result counts as success only when it is greater than zero,
                        // so a result of zero shows the error notification instead of refreshing.
                        var Message = await _VehicleInsuranceAgent.DeleteVehicleInsuranceAsync(request) > 0;
                        if (Message)
                        {
                            MessagingCenter.Send(this, MessagingServiceMessages.RefreshVehicleInsurancesList);
                        }
                        else
                        {
                            FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ, لم يتم حذف تأمين المركبة");

                        }
                    }
                    catch (Exception e)
                    {

                        // Exceptions here are reported and not rethrown, and the finally block
                        // resets IsBusy on every path.
                        FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ, لم يتم حذف تأمين المركبة");
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            }
        }//End Delete Module
    }
}
