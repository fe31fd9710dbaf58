using Jalvelix.IContracts;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    /// <summary>
    /// The free text of a form (its notes, its description): what the person types goes back to the form.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DescriptionPage : ContentPage
    {
        /// <summary>
        /// The parent form's view model is handed on so the typed text goes back to it. The
        /// Navigation passed is this page's own.
        /// </summary>
        public DescriptionPage(ISelectableContentViewModel parentViewModel)
        {
            InitializeComponent();

            BindingContext = new DescriptionPageViewModel(parentViewModel, Navigation);
        }
    }
}
