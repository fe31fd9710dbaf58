using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.Helpers;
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
            set
            {
                if (_Message != value)
                {
                    _Message = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool NoRecordsFound { set { if (_NoRecordsFound != value) { _NoRecordsFound = value; OnPropertyChanged(); } } }
        public ObservableRangeCollection<VehicleInsuranceItem> InsuranceBag
        {
            set
            {
                _InsuranceBag = value;
                OnPropertyChanged();
            }
        }

        public VehicleInsurancePageViewModel(IVehicleInsuranceAgent VehicleInsuranceAgent)
        {
            _VehicleInsuranceAgent = VehicleInsuranceAgent;
        }
        private ICommand deleteCommand;
        public ICommand DeleteCommand => deleteCommand ?? (deleteCommand = new Command(async (r) => await Execute((VehicleInsuranceItem)r)));
        private async Task Execute(VehicleInsuranceItem r)
        {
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
                        var Message = await _VehicleInsuranceAgent.DeleteInfo(request);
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

                        FormsToolkit.Notifier.NotifyShort("خطأ", "هناك خطأ, لم يتم حذف تأمين المركبة");
                        throw;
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
