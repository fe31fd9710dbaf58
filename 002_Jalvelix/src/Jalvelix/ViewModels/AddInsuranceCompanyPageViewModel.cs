/*
 * Supports the page for adding or editing an insurance company. The constructor stores the
 * navigation and the agent, takes an existing company item when one is passed, and wires
 * SaveCommand to Save. Save awaits validation and then either the add step or the update step,
 * chosen by the edit flag. When the company item is null, Save shows a status popup instead. The
 * edit flag and the sound player can only be set from outside; the code reads them only through
 * their backing fields.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Helpers;
using Jalvelix.Pages;
using JalvelixTexts = Jalvelix.Resources.Texts.Texts;
using System.Threading.Tasks;

namespace Jalvelix.ViewModels
{
    public partial class AddInsuranceCompanyPageViewModel : ViewModelBase
    {
        readonly INavigation _Navigation;
        readonly IInsuranceCompanyAgent _InsuranceCompanyAgent;
        /// <summary>
        /// Starts as a blank item, so Save has something to validate when no company is passed in;
        /// it becomes null only if Company is set to null.
        /// </summary>
        private InsuranceCompanyItem _Company = new InsuranceCompanyItem();
        private string _PageHeaderInfo;

        private IiOSSound _SoundPlayer;
        public IiOSSound SoundPlayer
        {
            set
            {

                _SoundPlayer = value;
            }
        }

        private bool _IsEditMode;
        public bool IsEditMode
        {
            set
            {

                _IsEditMode = value;
            }
        }

        public InsuranceCompanyItem Company
        {
            get => _Company;
            set
            {

                _Company = value;
            }
        }

        public string PageHeaderInfo
        {
            get => _PageHeaderInfo;
            set
            {
                _PageHeaderInfo = value;
            }
        }

        /// <summary>
        /// When insuranceCompany is null, the header text stays null and the blank item from the
        /// field initializer is kept.
        /// </summary>
        public AddInsuranceCompanyPageViewModel(INavigation Navigation, IInsuranceCompanyAgent InsuranceCompanyAgent, bool isEditMode, InsuranceCompanyItem insuranceCompany = null)
        {
            _Navigation = Navigation;
            _InsuranceCompanyAgent = InsuranceCompanyAgent;
            _IsEditMode = isEditMode;
            if (insuranceCompany != null)
            {
                _PageHeaderInfo = insuranceCompany.Name;
                _Company = insuranceCompany;
            }
            SaveCommand = new Command(() => Save());


        }

        private ICommand saveCommand;
        public ICommand SaveCommand
        {
            get;
        }

        /// <summary>
        /// Save is async void and runs through the command's lambda, so each await in it completes
        /// before the next step starts, but the command caller does not wait for it.
        /// </summary>
        private async void Save()
        {
            if (_Company != null)
            {
                await ValidateFormAsync();

                // The flag given to the constructor, or set later through IsEditMode, picks the
                // branch: false awaits the add step and true awaits the update step, both after
                // validation has finished.
                if (!_IsEditMode)
                    await AddInsuranceCompanyAsync();
                else
                    await UpdateInsuranceCompanyAsync();
            }
            else
            {
                // Inserts a popup with the required-field text before the first page of the
                // navigation stack, waits 900 ms, then pops the top page without animation.
                _Navigation.InsertPageBefore(new StatusPopupPage(AlertMessage: JalvelixTexts.ThisFieldIsRequired, shouldDismissImmediately: true), _Navigation.NavigationStack[0]);
                await Task.Delay(900);
                await _Navigation.PopAsync(false);
            }
        }
    }
}
