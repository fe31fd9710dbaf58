/*
 * Code-behind for the list of pushed app messages. Tapping a message opens AppMessageDetailPage,
 * which marks it read, and then clears the remembered selection.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.Utilities;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PushMessagesPage : ContentPage
    {
        public PushMessagesPage()
        {
            InitializeComponent();
        }

        async void NotificationListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (sender is Xamarin.Forms.ListView sendor)
            {
                // The as cast gives null for an item that isn't an AppMessageItem. A null
                // SelectedItem leaves SelectedMessageItem as it was.
                if (sendor.SelectedItem != null)
                    SelectedMessageItem = sendor.SelectedItem as Jalvelix.Models.AppMessageItem;

                if (SelectedMessageItem != null)
                {
                    // PushAsync completes once the detail page is pushed. SelectedMessageItem is
                    // then reset on a thread-pool task so the next tap starts without a stale
                    // item.
                    await Navigation.PushAsync(new AppMessageDetailPage(SelectedMessageItem));
                    await Task.Run(async () => { 
                        await Task.Delay(0);
                        SelectedMessageItem = null;
                    });
                }
                else
                    await Task.CompletedTask;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            RenderPage();
        }
    }
}
