/*
 * Backs the page that edits one supporting document. SaveCommand shows progress, sends the
 * document to the agent, hides progress, and leaves the page only if the update did not throw. The
 * update method reports failure through a shared flag rather than a return value, so it must
 * finish before the flag is read.
 */
using System;
using System.Threading.Tasks;
using FormsToolkit;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.EF.Models;
using Xamarin.Forms;
using System.Windows.Input;

namespace Jalvelix.ViewModels
{
    public class EditSupportingDocumentPageViewModel : ViewModelBase
    {
        ISupportingDocumentAgent _SupportingDocumentAgent;
        INavigation _Navigation;

        DocumentItem _Document;
        ICommand saveCommand;
        /// <summary>
        /// Set by ExecuteUpdateSupportingDocument and read by ExecuteSave right after it. True
        /// keeps the user on the page.
        /// </summary>
        bool _updateFailed;
        public DocumentItem Document { get => _Document; set => SetProperty(ref _Document, value); }
        public EditSupportingDocumentPageViewModel(ISupportingDocumentAgent supportingDocumentAgent, 
                                                   DocumentItem document, INavigation navigation)
        {
            this._SupportingDocumentAgent = supportingDocumentAgent;
            this._Navigation = navigation;

            this._Document = document;
        }
        public ICommand SaveCommand => this.saveCommand ?? (this.saveCommand = new Command(ExecuteSave) );
        async void ExecuteSave()
        {
            await ShowProgress();

            await ExecuteUpdateSupportingDocument(_Document);

            await HideProgress();

            if (_updateFailed)
                return;

            await _Navigation.PopAsync();

            return;

        }

        private async Task ExecuteUpdateSupportingDocument(DocumentItem document)
        {
            // Reset before each attempt, so an earlier failure does not block a later save that
            // succeeds.
            _updateFailed = false;
            try
            {
                await _SupportingDocumentAgent.UpdateSupportingDocumentAsync(document);
            }
            catch (Exception ex) 
            {
                _updateFailed = true;
                // The alert is posted to the main thread. The flag is already set, so the caller
                // does not wait for the alert.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await PageDialog.AlertAsync(ex.Message, "Jalvelix", "OK");
                });
            }
        }
    }
}
