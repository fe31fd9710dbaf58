/*
 * Declares the asynchronous supporting-document operations an agent exposes: lookups by id, folder
 * name and maintenance id, adding a document or a reference to one, updating, deleting, and
 * linking several document ids to one maintenance id. The id lookup returns a SupportingDocument
 * entity, while the list lookups return DocumentItem models.
 */
using System;
using System.Collections.Generic;
using Jalvelix.EF.Models;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface ISupportingDocumentAgent
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<SupportingDocument> GetSupportingDocumentByIdAsync(Guid id);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<DocumentItem>> GetSupportingDocumentsByFolderNameAsync(string folderName);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<DocumentItem>> GetSupportingDocumentsByMaintenanceIdAsync(Guid maintenanceId);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddSupportingDocumentReferenceAsync(DocumentItem document);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddSupportingDocumentAsync(DocumentItem document);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateSupportingDocumentAsync(DocumentItem document);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task AssociateSupportingDocumentWithMaintenanceAsync(Guid maintenanceId, List<Guid> supportingDocumentsIds);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteSupportingDocumentAsync(DocumentItem document);
    }
}
