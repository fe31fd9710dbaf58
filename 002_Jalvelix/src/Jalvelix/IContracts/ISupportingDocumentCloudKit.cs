/*
 * Extends ICloudKitSync with DocumentItem as the model type and SupportingDocument as the entity
 * type, adding batch saves, record reads, purging by id, searches and transmission calls. The list
 * types chain: GetForTransmission yields the DocumentItem list GetEntityFromUries accepts, and its
 * SupportingDocument list is what UpdateTransmittedStatus takes.
 */
using System;
using System.Collections.Generic;
using Jalvelix.EF.Models;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface ISupportingDocumentCloudKit : ICloudKitSync<DocumentItem, SupportingDocument>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveDocumentsAsync(IEnumerable<DocumentItem> documents);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<DocumentItem>> GetDocumentRecords();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task PurgeRecord(Guid id);
        /// <summary>
        /// Returns void, so the caller has no task to await and sees neither completion nor failure
        /// from this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SaveDocumentBackgroundTask(List<DocumentItem> items);

        Task<List<DocumentItem>> GetForTransmission();

        Task<List<SupportingDocument>> GetEntityFromUries(List<DocumentItem> items);

        Task UpdateTransmittedStatus(List<SupportingDocument> documents);

        Task<List<SupportingDocument>> GetData(SupportingDocumentSearchParameters searchParameters);
    }
}
