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
    /// Swipes through the vehicle's photos, from the one opened.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoSwipePage : ContentPage
    {
        /// <summary>
        /// vm, the photos and the one to show first go to the view model together with this page.
        /// </summary>
        public PhotoSwipePage(ICellUpdatable vm, IEnumerable<MediaItem> photos, MediaItem photo)
        {
            InitializeComponent();

            BindingContext = new PhotoSwipePageViewModel(vm, photos, photo, Navigation, ServiceContainer.Resolve<IMediaAgent>(), this);
        }

        /// <summary>
        /// A swipe to a photo: it becomes the current one.
        /// </summary>
        void PhotosListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var viewModel = (PhotoSwipePageViewModel)BindingContext;
            // The index is stored before SetCurrentPhoto runs, since that call takes no index of
            // its own. An item not in MediaBag gives -1.
            viewModel.CurrentPhoto = viewModel.MediaBag.IndexOf((MediaItem)e.Item);
            viewModel.SetCurrentPhoto();
        }
    }
}
