/*
 * Backs the insurance-companies list page. It loads companies from the injected agent into a
 * bindable collection, sets an empty-list flag and a localized message, and offers delete and call
 * commands for each row. Delete asks for confirmation, then GetRelatedData moves any dependent
 * vehicle-insurance records to a forwarding company when the agent names one, deletes the company,
 * and reports success as a bool. A successful delete sends the refresh message the constructor
 * subscribed to, so the list reloads through LoadInsuranceCompaniesAsync.
 */
using System;
using System.Linq;
using System.Text;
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
    public class InsuranceCompaniesPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Supplies every data operation used here: listing, related-record lookup, choosing a
        /// forwarding company, reassigning ids and deleting.
        /// </summary>
        private IInsuranceCompanyAgent _InsuranceCompanyAgent;
        private ObservableRangeCollection<InsuranceCompanyItem> _CompanyBag;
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
        public ObservableRangeCollection<InsuranceCompanyItem> CompanyBag
        {
            get => _CompanyBag;
            // Unlike Message and NoRecordsFound, this setter always raises PropertyChanged, so
            // each load rebinds the list.
            set
            {
                _CompanyBag = value;
                OnPropertyChanged();
            }
        }

        public InsuranceCompaniesPageViewModel(IInsuranceCompanyAgent InsuranceCompanyAgent)
        {
            _InsuranceCompanyAgent = InsuranceCompanyAgent;

            // The subscription is keyed on this view model type and message, so any Send of
            // RefreshInsuranceCompaniesList from an instance of this class, including the delete
            // path below, reloads the list.
            MessagingCenter.Subscribe<InsuranceCompaniesPageViewModel>(this, MessagingServiceMessages.RefreshInsuranceCompaniesList, async (sender) => await LoadInsuranceCompaniesAsync());
        }

        /// <summary>
        /// The insurance companies that are not deleted; the page shows them again each time it appears.
        /// </summary>
        public async Task LoadInsuranceCompaniesAsync()
        {
            var companies = await _InsuranceCompanyAgent.GetInsuranceCompaniesAsync();

            // Replaces the whole collection rather than editing it, wrapping each company in an
            // InsuranceCompanyItem.
            CompanyBag = new ObservableRangeCollection<InsuranceCompanyItem>(companies.Select(c => new InsuranceCompanyItem { InsuranceCompany = c }));
            BagCount = _CompanyBag.Count;
            // With zero companies, NoRecordsFound becomes true and Message gets the localized
            // NoRecordsFound resource; otherwise Message is cleared to an empty string.
            NoRecordsFound = BagCount == 0;
            Message = _NoRecordsFound ? ResxLocalizationService.GetStringResource("NoRecordsFound") : string.Empty;
        }
        private ICommand deleteInsuranceCompanyCommand;
        /// <summary>
        /// Created on first access and then cached; the command parameter must be an
        /// InsuranceCompanyItem, or the cast throws.
        /// </summary>
        public ICommand DeleteCompanyCommand => deleteInsuranceCompanyCommand ?? (deleteInsuranceCompanyCommand = new Command(async (r) => await Execute((InsuranceCompanyItem)r)));
        private ICommand callCommand;

        public ICommand CallCommand => callCommand ?? (callCommand = new Command(async (r) => await ExecuteCall((InsuranceCompanyItem)r)));

        /// <summary>
        /// Does nothing while IsBusy is set; otherwise the user must accept a confirmation alert
        /// that shows the company id before anything is deleted.
        /// </summary>
        private async Task Execute(InsuranceCompanyItem r)
        {
            if (!IsBusy)
            {
                var answer = await App.Current.MainPage.DisplayAlert("تأكيد حذف بيانات شركة التأمين", "هل انت متأكد من حذف بيانات شركة التأمين رقم " + r.InsuranceCompanyId + " ؟", "حذف", "إلغاء");
                if (answer == true)
                {
                    try
                    {
                        IsBusy = true;
                        var company = new InsuranceCompany();
                        company.Id = r.InsuranceCompanyId;
                        // GetRelatedData performs the reassignment and deletion, and returns true
                        // only when the agent reports the company deleted.
                        var Message = await GetRelatedData(r);
                        if (Message)
                        {
                            // Broadcasts the refresh message, which the constructor's subscription
                            // turns into a fresh LoadInsuranceCompaniesAsync call.
                            MessagingCenter.Send(this, MessagingServiceMessages.RefreshInsuranceCompaniesList);
                        }
                        else
                        {
                            FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ, لم يتم حذف شركة التأمين");

                        }
                    }
                    catch (Exception e)
                    {

                        FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ, لم يتم تحضير شركات التأمين");
                        // After the notification the exception is rethrown and leaves the
                        // command's async lambda; the finally block still clears IsBusy.
                        throw;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            }
        }//End Delete Module 

        /// <summary>
        /// Deletes the company. If vehicle-insurance records reference it, the agent is asked for a
        /// forwarding company; when one is returned, the references move to it first, and with
        /// Guid.Empty the company is deleted without reassigning. Every failure path, including any
        /// exception, shows a notification and returns false.
        /// </summary>
        private async Task<bool> GetRelatedData(InsuranceCompanyItem insuranceCompany)
        {
            try
            {
                // Because of ConfigureAwait(false), code after these awaits, including the
                // notifier calls, may run off the UI thread.
                var VehicleInsuranceCom = await _InsuranceCompanyAgent.GetRelatedRecords(insuranceCompany.InsuranceCompanyId).ConfigureAwait(false);

                StringBuilder sb = new StringBuilder();

                if (VehicleInsuranceCom.Count() > 0)
                {
                    var forwardingTo = await _InsuranceCompanyAgent.chooseForwardingTo(insuranceCompany.InsuranceCompanyId).ConfigureAwait(false);

                    if (forwardingTo != Guid.Empty)
                    {
                        var attachment = await _InsuranceCompanyAgent.UpdateInsuranceCompanyIds(forwardingTo, insuranceCompany.InsuranceCompanyId);
                        // Any non-negative result from the reassignment counts as success, so zero
                        // updated rows still lets the delete go ahead.
                        if (attachment >= 0)
                        {
                            var answer = await _InsuranceCompanyAgent.DeleteInsuranceCompanyInfo(insuranceCompany).ConfigureAwait(false);
                            if (answer == true)
                            {
                                return true;
                            }
                            else
                            {
                                FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ ,لم يتم حذف شركة التأمين");
                                return false;
                            }
                        }
                        else
                        {
                            FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ ,لم يتم حذف شركة التأمين");
                            return false;
                        }
                    }
                    else if (forwardingTo == Guid.Empty)
                    {
                        // No forwarding company was chosen: the related records are left as they
                        // are and the company is deleted directly.
                        var answer = await _InsuranceCompanyAgent.DeleteInsuranceCompanyInfo(insuranceCompany).ConfigureAwait(false);
                        if (answer == true)
                        {
                            return true;
                        }
                        else
                        {
                            FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ ,لم يتم حذف شركة التأمين");
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // No related records exist, so the company is deleted without asking for a
                    // forwarding choice.
                    var answer = await _InsuranceCompanyAgent.DeleteInsuranceCompanyInfo(insuranceCompany).ConfigureAwait(false);
                    if (answer == true)
                    {
                        return true;
                    }
                    else
                    {
                        FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ ,لم يتم حذف شركة التأمين");
                        return false;
                    }
                }

            }
            catch
            {
                FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ ,لم يتم حذف شركة التأمين");
                return false;
            }
        }

        //Call Management Area
        private async Task ExecuteCall(InsuranceCompanyItem c)
        {
            // The alert shows the stored phone number as its message and offers call or cancel.
            var Phone = await App.Current.MainPage.DisplayAlert("هاتف شركة التأمين", c.InsuranceCompanyPhone, "إتصال", "إلغاء");
            if (Phone == true)
            {
                // A blank or missing number does nothing, even after the user confirms.
                if (!string.IsNullOrWhiteSpace(c.InsuranceCompanyPhone))
                {
                    try
                    {
                        // Xamarin.Essentials dialer; if it throws, for example where dialing is
                        // not supported, the error becomes a short notification and is not
                        // rethrown.
                        PhoneDialer.Open(c.InsuranceCompanyPhone);
                    }
                    catch (Exception ex)
                    {
                        FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ ,لم يتم الاتصال إلى هاتف شركة التأمين");
                    }
                }
            }
        }
        // End Call

    }
}
