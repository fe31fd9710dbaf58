using Jalvelix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Popups
{
    /// <summary>
    /// Shows the in-app product it is given: its name and description.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IAPDescriptionPopupPage : ContentPage
    {
        public IAPDescriptionPopupPage(InAppProduct product)
        {
            InitializeComponent();
            BindingContext = product;
        }
    }
}
