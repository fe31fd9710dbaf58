using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    /// <summary>
    /// Views and edits the description of a photo (drawn by the iOS EditMediaDescriptionPageRenderer).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditMediaDescriptionPage : ContentPage
    {
        /// <summary>
        /// Unlike the caption page, parent must be a MediaSwipePageViewModel, not just an
        /// interface.
        /// </summary>
        public EditMediaDescriptionPage(MediaSwipePageViewModel parent, MediaItem media)
        {
            InitializeComponent();

            BindingContext = new EditMediaDescriptionViewModel(Navigation, ServiceContainer.Resolve<IMediaAgent>(), parent, media);
        }
    }
}
