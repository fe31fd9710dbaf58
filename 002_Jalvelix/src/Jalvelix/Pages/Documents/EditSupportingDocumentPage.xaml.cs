/*
 * Builds the page from its XAML, then binds an EditSupportingDocumentPageViewModel to the given
 * document.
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
    /// Edits a supporting document's name.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditSupportingDocumentPage : ContentPage
    {
        public EditSupportingDocumentPage(DocumentItem document)
        {
            InitializeComponent();

            // The view model gets the supporting-document agent from ServiceContainer and this
            // page's Navigation so it can leave the page itself.
            BindingContext = new EditSupportingDocumentPageViewModel(ServiceContainer.Resolve<ISupportingDocumentAgent>(), document, Navigation);
        }
    }
}
