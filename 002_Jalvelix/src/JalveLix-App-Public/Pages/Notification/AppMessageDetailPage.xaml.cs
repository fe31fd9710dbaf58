using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvelix.Models;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppMessageDetailPage : ContentPage
    {
        public AppMessageDetailPage(AppMessageItem item)
        {
            InitializeComponent();
        }
    }
}
