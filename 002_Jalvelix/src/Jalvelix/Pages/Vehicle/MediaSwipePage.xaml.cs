using System.Collections.Generic;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    /// <summary>
    /// A vehicle's photo with its caption and description; a swipe goes to the next.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaSwipePage : ContentPage
    {
        /// <summary>
        /// vm, the photos and the one to show first go to the view model together with this page.
        /// </summary>
        public MediaSwipePage(ICellUpdatable vm, IEnumerable<MediaItem> photos, MediaItem media)
        {
            InitializeComponent();

            BindingContext = new MediaSwipePageViewModel(vm, photos, media, Navigation, ServiceContainer.Resolve<IMediaAgent>(), this);
        }

        /// <summary>
        /// A swipe to a photo: it shows with its caption and description.
        /// </summary>
        void MediaListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var viewModel = (MediaSwipePageViewModel)BindingContext;
            // IndexOf gives -1 for an item that is not in MediaBag, and that value is passed on as
            // it is.
            viewModel.ConfigureCurrentMediaItem(viewModel.MediaBag.IndexOf((MediaItem)e.Item));
        }
    }
}
