using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;

namespace Jalvelix.Pages
{
    /// <summary>
    /// The messages page's message tapped, and the list of the app's messages (those that the iCloud sync check
    /// stores), which no view model holds: the page reads them through IAppMessageAgent.
    /// </summary>
    public partial class PushMessagesPage
    {
        /// <summary>
        /// The message the person tapped, which the detail page shows.
        /// </summary>
        public AppMessageItem SelectedMessageItem { get; set; }

        /// <summary>
        /// Lists the app's messages, the newest first.
        /// </summary>
        async void RenderPage()
        {
            // Called on every appearance; the list is replaced from the agent each time, not
            // updated in place.
            NotificationListView.ItemsSource = await ServiceContainer.Resolve<IAppMessageAgent>().GetAppMessages();
        }
    }
}
