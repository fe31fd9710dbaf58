/*
 * Contract for a view model that tracks selected supporting documents through their Guid ids and a
 * Selected item, with an IsEditor switch. It rebuilds a form's state, marks overdue entries as
 * already sent against a set of forms, and appends a DocumentItem, returning the document list.
 */
using System;
using System.Collections.Generic;
using Jalvelix.Models;
using Jalvelix.ViewModels;

namespace Jalvelix.IContracts
{
    public interface ISelectableSupportDocumentViewModel
    {
        List<Guid> SelectedSupportingDocumentsIds { get; }

        SelectableSupportDocumentViewModel Selected { get; }

        bool IsEditor { get; set; }

        SelectableSupportDocumentViewModel DoRebuildState(SelectableSupportDocumentViewModel selectableForm);

        void MarkOverdueAsAlreadySent(SelectableSupportDocumentViewModel selectableForm, IEnumerable<SelectableSupportDocumentViewModel> selectableForms);

        List<DocumentItem> AppendAndRegisterDocument(DocumentItem document);
    }
}
