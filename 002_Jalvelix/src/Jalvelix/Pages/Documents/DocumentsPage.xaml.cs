using System;
using Jalvelix.Controls;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    /// <summary>
    /// The supporting documents of a record: attach photos, a camera shot, a voice memo or a file; a tap on one shows it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentsPage : ContentPage
    {
        public DocumentsPage(bool isMaintenanceEditMode, ISelectableSupportDocumentViewModel parentViewModel)
        {
            InitializeComponent();

            // The view model shows a record's documents when it edits the record, else when it is told the record.
            var viewModel = new SupportingDocumentsViewModel(isMaintenanceEditMode, parentViewModel, ServiceContainer.Resolve<ISupportingDocumentAgent>(), Navigation);
            // In edit mode the parent id is left unset; otherwise parentViewModel.Selected must be
            // non-null here, because its Id is read.
            if (!isMaintenanceEditMode)
                viewModel.ParentId = parentViewModel.Selected.Id;
            BindingContext = viewModel;
            DocumentsListView.CellItemTaped += DocumentsListView_CellItemTaped;
        }

        async void DocumentsListView_CellItemTaped(object sender, SupportingDocumentsViewCell cell)
        {
            await ((SupportingDocumentsViewModel)BindingContext).DocumentSelected((DocumentItem)cell.BindingContext);
        }

        /// <summary>
        /// Whatever the picker returns, including nothing, is handed to the view model as is, with
        /// no check here.
        /// </summary>
        async void FileButton_Clicked(object sender, EventArgs e)
        {
            ((SupportingDocumentsViewModel)BindingContext).DocumentFile = await DependencyService.Get<IFilePicker>().PickFile();
        }
    }
}
