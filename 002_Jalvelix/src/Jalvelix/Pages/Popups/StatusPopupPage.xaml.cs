using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    /// <summary>
    /// Tells the person the status of what they did, in a message.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusPopupPage : ContentPage
    {
        public StatusPopupPage(string AlertMessage, bool shouldDismissImmediately)
        {
            InitializeComponent();
            // The message is shown as given, and a null message leaves the label empty.
            AlertMessageLabel.Text = AlertMessage;
        }
    }
}
