using FormsToolkit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvelix.ViewModels;
using Jalvelix.Models;
using Jalvelix.Utilities;
using Xamanimation;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiffableScheduledServicePage : ContentPage
    {
        public DiffableScheduledServicePage()
        {
            InitializeComponent();
        }
    }
}
