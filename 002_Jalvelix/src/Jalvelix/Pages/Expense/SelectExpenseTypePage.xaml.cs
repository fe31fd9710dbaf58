using Jalvelix.Abstractions;
using Jalvelix.Models;
using Jalvelix.Pages.AddServiceHistory;
using Jalvelix.Resources.Texts;
using Jalvelix.Utilities.Validation;
using Jalvelix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectExpenseTypePage : ContentPage
    {
        public SelectExpenseTypePage()
        {
            InitializeComponent();
        }
    }
}
