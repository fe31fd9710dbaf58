/*
 * Tabbed root page that switches tabs either when a DeepLinkPage message arrives or when
 * NavigateAsync is called with an AppPage value. Both paths end in NavigateToRoot with a tab
 * index: the message handler maps Overview, Shops, Service and Calendar to indices 0 to 3 and
 * ignores any other value, while NavigateAsync uses the enum's number as the index.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsToolkit;

using Jalvelix.Controls;
using Jalvelix.ViewModels;
using Jalvelix.Enums;
using Jalvelix.Models;
using Jalvelix.Utilities;

using Polly;


namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalvelixTabbedPage : CustomTabbedPage
    {
        public JalvelixTabbedPage()
        {
            InitializeComponent();


            // The subscription is made once per page instance, in the constructor, so the handler
            // can fire from the first message onward, whether or not the page is showing.
            MessagingService.Current.Subscribe<DeepLinkPage>(MessageKeys.DeepLinkPage, async (m, p) =>
            {
                switch (p)
                {
                    case DeepLinkPage.Overview:
                        await this.NavigateToRoot(0);
                        break;
                    case DeepLinkPage.Shops:
                        await this.NavigateToRoot(1);
                        break;
                    case DeepLinkPage.Service:
                        await this.NavigateToRoot(2);
                        break;
                    case DeepLinkPage.Calendar:
                        await this.NavigateToRoot(3);
                        break;
                    default:
                        break;
                }
            });
        
        }

        public async void NavigateAsync(AppPage menuId)
        {
            // The navigation is posted to the main thread, so NavigateAsync returns before the tab
            // changes and callers cannot await it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The AppPage enum's underlying number is used directly as the tab index, so its
                // order must match the tab order.
                int index = (int)menuId;
                await NavigateToRoot(index: index);
            });
        }
    }
}
