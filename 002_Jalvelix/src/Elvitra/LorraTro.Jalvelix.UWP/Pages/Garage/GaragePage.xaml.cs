using Jalvelix.Data;
using Jalvelix.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GaragePage : ContentPage
    {
        public GaragePage()
        {
            InitializeComponent();
        }
    }
}
