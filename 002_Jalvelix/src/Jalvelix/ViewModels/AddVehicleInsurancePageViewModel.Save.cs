using System;
using System.Threading.Tasks;
using Jalvelix.Helpers;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The save of the vehicle insurance form: its checks, the chosen vehicle and company, then the add or
    /// the edit, which closes the form.
    /// </summary>
    public partial class AddVehicleInsurancePageViewModel
    {
        private bool _VehicleIsVisible;

        public bool VehicleIsVisible
        {
            get => _VehicleIsVisible;
            set
            {
                _VehicleIsVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The form's rules: the insurance's own, a vehicle and an insurance company chosen. The first one
        /// broken shows its alert, and the insurance is not saved.
        /// </summary>
        private async Task ValidateFormAsync()
        {
            _Insurance.Errors.Clear();
            _Insurance.Validate();

            if (_Vehicle == null)
                _Insurance.Errors.Add(Resources.AppResources.ValidationVehicleRequired);

            if (_InsuranceCompany == null)
                _Insurance.Errors.Add(Resources.AppResources.InsuranceCompanyIsRequired);

            _Insurance.IsValid = _Insurance.Errors.Count == 0;

            if (!_Insurance.IsValid)
                await iOSDialogService.ShowAlert(_Insurance.Errors[0]);
        }

        /// <summary>
        /// The insurance is for the vehicle chosen.
        /// </summary>
        private Task CheckVehicleAsync()
        {
            if (_Vehicle != null)
            {
                _Insurance.VehicleId = _Vehicle.Id;
                _Insurance.VehicleName = _Vehicle.Name;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The insurance is with the company chosen.
        /// </summary>
        private Task CheckInsuranceCompanyAsync()
        {
            if (_InsuranceCompany != null)
            {
                _Insurance.InsuranceCompanyId = _InsuranceCompany.Id;
                _Insurance.InsuranceCompanyName = _InsuranceCompany.Name;
            }

            return Task.CompletedTask;
        }

        private Task PlaySoundAsync()
        {
            if (_Insurance.IsValid)
                _SoundPlayer.PlayBagCompletionSound();

            return Task.CompletedTask;
        }

        /// <summary>
        /// The page's header names the insured vehicle.
        /// </summary>
        private Task ResetPageHeaderAsync()
        {
            PageHeaderInfo = _Insurance.VehicleName;

            return Task.CompletedTask;
        }

        /// <summary>
        /// A new insurance gets its id.
        /// </summary>
        private Task SetNewInsuranceIdAsync()
        {
            if (!_IsEditMode && _Insurance.Id == Guid.Empty)
                _Insurance.Id = Guid.NewGuid();

            return Task.CompletedTask;
        }

        private async Task AddVehicleInsuranceAsync()
        {
            if (!_Insurance.IsValid)
                return;

            await _VehicleInsuranceAgent.AddVehicleInsuranceAsync(_Insurance.VehicleInsurance);
            await _Navigation.PopModalAsync();
        }

        private async Task UpdateVehicleInsuranceAsync()
        {
            if (!_Insurance.IsValid)
                return;

            await _VehicleInsuranceAgent.UpdateVehicleInsuranceAsync(_Insurance.VehicleInsurance);
            await _Navigation.PopModalAsync();
        }
    }
}
