/*
 * Exposes the description of one in-app product type, read once at construction from a new
 * InAppProduct and not updated afterwards.
 */
using Jalvelix.Enums;
using Jalvelix.Models;

namespace Jalvelix.ViewModels
{
    public class ReadyToPurchasePageViewModel : ViewModelBase
    {
        private string _Description = null;

        public string Description
        {
            get { return _Description; }
            set { _Description = value; OnPropertyChanged(nameof(Description)); }
        }

        public ReadyToPurchasePageViewModel(IAPProductType iAPProductType)
        {
            Description = new InAppProduct(iAPProductType).Description;
        }
    }
}
