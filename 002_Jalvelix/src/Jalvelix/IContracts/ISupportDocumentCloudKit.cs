using System;
using System.Collections.Generic;
using Jalvelix.EF.Models;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface ISupportingDocumentCloudKit
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveDocumentsAsync(IEnumerable<DocumentItem> documents);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<DocumentItem>> GetDocumentRecords();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task PurgeRecord(Guid id);
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SaveDocumentBackgroundTask(List<DocumentItem> items);
    }
}
