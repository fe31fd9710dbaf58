using System.Threading.Tasks;
using Jalvelix.Helpers;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The save of the insurance company form: its checks, then the add or the edit, which closes the form.
    /// </summary>
    public partial class AddInsuranceCompanyPageViewModel
    {
        /// <summary>
        /// The company's own rules (a name that is not too long); the first one broken shows its alert,
        /// and the company is not saved.
        /// </summary>
        private async Task ValidateFormAsync()
        {
            _Company.Errors.Clear();
            _Company.Validate();
            _Company.IsValid = _Company.Errors.Count == 0;

            if (!_Company.IsValid)
                await iOSDialogService.ShowAlert(_Company.Errors[0]);
        }

        private async Task AddInsuranceCompanyAsync()
        {
            if (!_Company.IsValid)
                return;

            await _InsuranceCompanyAgent.AddInsuranceCompanyAsync(_Company.InsuranceCompany);
            await _Navigation.PopModalAsync();
        }

        private async Task UpdateInsuranceCompanyAsync()
        {
            if (!_Company.IsValid)
                return;

            await _InsuranceCompanyAgent.UpdateInsuranceCompanyAsync(_Company.InsuranceCompany);
            await _Navigation.PopModalAsync();
        }
    }
}
