using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The default document: the documents of the default shop, as the document page works on them (the maintenance
    /// form hands that page its shop); they go in the shop's folder.
    /// </summary>
    public partial class SettingsPageViewModel : ISelectableSupportDocumentViewModel
    {
        /// <summary>
        /// Ids in the order they were registered. Duplicates are not checked.
        /// </summary>
        public List<Guid> SelectedSupportingDocumentsIds { get; } = new List<Guid>();

        public SelectableSupportDocumentViewModel Selected { get; private set; }

        public bool IsEditor { get; set; }

        /// <summary>
        /// Ignores the form passed in and returns the shop selection, which is null until the
        /// document page has been opened.
        /// </summary>
        public SelectableSupportDocumentViewModel DoRebuildState(SelectableSupportDocumentViewModel selectableForm)
        {
            return Selected;
        }

        public void MarkOverdueAsAlreadySent(SelectableSupportDocumentViewModel selectableForm, IEnumerable<SelectableSupportDocumentViewModel> selectableForms)
        {
            // Only the given form changes. The list passed with it is not read.
            selectableForm.Status = SignStates.Sent.Name;
        }

        /// <summary>
        /// Selected must be set, as OpenDefaultDocumentsAsync does. A null from Register adds no
        /// document and records no id.
        /// </summary>
        public List<DocumentItem> AppendAndRegisterDocument(DocumentItem document)
        {
            if (Selected.Register(document, Selected.Id, null) == null)
                return null;

            SelectedSupportingDocumentsIds.Add(document.Id);
            return new List<DocumentItem> { document };
        }

        /// <summary>
        /// The document page with the default shop's documents; the shop picker first when no shop is the default.
        /// </summary>
        private async Task OpenDefaultDocumentsAsync()
        {
            var shop = (await _ShopAgent.GetShopsAsync()).FirstOrDefault(s => s.IsPrimaryShop);
            if (shop == null)
            {
                await Go_To_Select_Shop();
                return;
            }

            // Set before the push so the page works on this shop's id.
            Selected = new SelectableSupportDocumentViewModel { Id = shop.Id };
            await _Navigation.PushAsync(new DocumentsPage(false, this));
        }
    }
}
