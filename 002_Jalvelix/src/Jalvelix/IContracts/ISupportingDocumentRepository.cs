/*
 * Declares storage-level access to SupportingDocument entities: lookups by id, folder name and
 * maintenance id, adding, updating, deleting, linking one document to a maintenance id, and a
 * batch add-or-update of DocumentItem models.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface ISupportingDocumentRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<SupportingDocument> GetSupportingDocumentByIdAsync(Guid id);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<SupportingDocument>> GetSupportingDocumentsByFolderNameAsync(string folderName);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<SupportingDocument>> GetSupportingDocumentsByMaintenanceIdAsync(Guid maintenanceId);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task AddSupportingDocumentAsync(SupportingDocument supportingDocument);
        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateSupportingDocument(SupportingDocument supportingDocument);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> DeleteSupportingDocumentAsync(DocumentItem document);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<SupportingDocument> AssociateSupportingDocumentWithMaintenanceAsync(Guid maintenanceId, Guid supportingDocumentId);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<DocumentItem>> AddOrUpdateSupportingDocumentsAsync(IEnumerable<DocumentItem> supportingDocuments);
    }
}
