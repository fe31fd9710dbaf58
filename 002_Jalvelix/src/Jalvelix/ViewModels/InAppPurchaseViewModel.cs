/*
 * Lists one in-app product for each IAPProductType value and opens a description page for a tapped
 * product. The list is built once in the constructor and nothing here refreshes it.
 */
using System;
using System.Linq;
using Plugin.InAppBilling;
using Jalvelix.Enums;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Popups;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class InAppPurchaseViewModel : ViewModelBase
    {
        private IPurchaseAgent _PurchaseAgent = null;

        private INavigation _Navigation = null;

        private bool _NotHasElements = false;

        private string _Message = null;

        private ObservableRangeCollection<InAppProduct> _IAPItemBag = null;

        private ICommand descriptionCommand = null;

        public bool NotHasElements
        {
            get { return _NotHasElements; }
            set { _NotHasElements = value; OnPropertyChanged(nameof(NotHasElements)); }
        }

        public string Message
        {
            get { return _Message; }
            set { _Message = value; OnPropertyChanged(nameof(Message)); }
        }

        public ObservableRangeCollection<InAppProduct> IAPItemBag
        {
            get { return _IAPItemBag; }
            set { _IAPItemBag = value; OnPropertyChanged(nameof(IAPItemBag)); }
        }

        public InAppPurchaseViewModel(IPurchaseAgent PurchaseAgent, INavigation Navigation)
        {
            _PurchaseAgent = PurchaseAgent;

            _Navigation = Navigation;

            // Enum.GetValues returns the values ordered by their underlying numbers, which sets
            // the display order.
            IAPItemBag = new ObservableRangeCollection<InAppProduct>(Enum.GetValues<IAPProductType>().Select(productType => new InAppProduct(productType)));
        }

        public ICommand DescriptionCommand
        {
            get
            {
                // Created on first access and cached, so every binding shares one command.
                return descriptionCommand ?? (descriptionCommand = new Command<InAppProduct>(ShowDescription));
            }
        }

        /// <summary>
        /// A null parameter is ignored; otherwise the description page is pushed onto the regular
        /// navigation stack, not shown as a popup.
        /// </summary>
        private async void ShowDescription(InAppProduct r)
        {
            if (r != null)
            {
                await _Navigation.PushAsync(new IAPDescriptionPopupPage(r));
            }
        }
    }
}
