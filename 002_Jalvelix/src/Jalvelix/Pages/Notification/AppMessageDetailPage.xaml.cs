/*
 * Shows one app message and marks it read, both on the bound item and through the message agent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvelix.Models;
using Jalvelix.IContracts;
using Jalvelix.Services;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppMessageDetailPage : ContentPage
    {
        public AppMessageDetailPage(AppMessageItem item)
        {
            InitializeComponent();
            BindingContext = item;
            item.IsRead = true;
            // The returned task is discarded, so the page opens without waiting for the agent to
            // finish.
            _ = ServiceContainer.Resolve<IAppMessageAgent>().MarkAppMessageRead(item.Id);
        }
    }
}
