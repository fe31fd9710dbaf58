/*
 * Builds the caption editor: AddVehiclePage-style wiring of Navigation, the media agent and the
 * given media into EditMediaCaptionViewModel.
 */
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    /// <summary>
    /// Edits the caption of a photo.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditMediaCaptionPage : ContentPage
    {
        public EditMediaCaptionPage(IUpdatableViewModel parent, MediaItem media)
        {
            InitializeComponent();

            // The parent is passed as an IUpdatableViewModel, so the caption view model can reach
            // the page that opened it.
            BindingContext = new EditMediaCaptionViewModel(Navigation, ServiceContainer.Resolve<IMediaAgent>(), parent, media);
        }
    }
}
