/*
 * Bridges callers to the supporting-document store: every public method opens its own
 * EFRepositoryUnitOfWork, wraps it in a SupportingDocumentService, forwards one call and disposes
 * the unit of work when that call finishes, so no database context is shared between methods or
 * kept on the agent. Documents are identified by Guid and grouped under a maintenance Guid, and
 * results go out as DocumentItem objects built from the stored records. Inserting is the one flow
 * with several steps: the file bytes are written to app storage first, then a reference record is
 * added, then the maintenance's full document list is read back.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.UoW;
using Jalvelix.IContracts;
using System.Collections.Generic;
using System.Linq;
using Jalvelix.EF.Models;
using Jalvelix.IContracts.iOS;
using Jalvelix.Services;
using Xamarin.Essentials;

namespace Jalvelix.Agents
{
    public class SupportingDocumentAgent : AgentBase, ISupportingDocumentAgent
    {
        public SupportingDocumentAgent() : base()
        {
        }

        /// <summary>
        /// Deletes the documents one at a time, in list order, on a thread-pool task, and each
        /// deletion opens its own unit of work through DeleteSupportingDocumentAsync. A failure
        /// partway leaves the earlier deletions in place and surfaces through the returned task. An
        /// empty list completes without touching the database.
        /// </summary>
        public Task RemoveSupportingDocument(Guid maintenanceId,List<Guid> supportingDocumentsIds)
        {
            return Task.Run(async () =>
            {
                foreach (var id in supportingDocumentsIds)
                    await DeleteSupportingDocumentAsync(new DocumentItem { Id = id, MaintenanceId = maintenanceId });
            });
        }
        public async Task<IEnumerable<DocumentItem>> InsertSupportingDocument(Guid maintenanceId, Stream stream)
        {
            using (var unitOfWork = new EFRepositoryUnitOfWork())
            {
                var service = new SupportingDocumentService(unitOfWork);
                var itemId = Guid.NewGuid();
                // The new Guid serves as the file name and as the record's Id, Name and FileName,
                // and the maintenance Guid serves as the folder, so the stored file and its record
                // can be matched later. The file is written before the record is added.
                await Xamarin.Forms.DependencyService.Get<IFileService>().SaveFile(itemId.ToString(), stream, FileSystem.AppDataDirectory, maintenanceId.ToString());

                if (itemId != default)
                {
                    await service.AddSupportingDocumentReferenceAsync(new DocumentItem { Id = itemId, Name = itemId.ToString(), FolderName = maintenanceId.ToString(), FileName = itemId.ToString(), MaintenanceId = maintenanceId });
                }

                // Reads back every document of the maintenance, including the one just added, so
                // the caller gets the refreshed list rather than only the new item.
                var documents = await service.GetSupportingDocumentsByMaintenanceIdAsync(maintenanceId);

                return documents.Select(document => new DocumentItem(document));
            }
        }
        public async Task<IEnumerable<DocumentItem>> GetSupportingDocumentsByFolderNameAsync(string folderName)
        {
            using (var unitOfWork = new EFRepositoryUnitOfWork())
            {
                 return (await new SupportingDocumentService(unitOfWork).GetSupportingDocumentsByFolderNameAsync(folderName)).Select(document => new DocumentItem(document));
            }
        }

        public async Task<DocumentItem> GetSupportingDocumentAsync(Guid id)
        {
            var document = await GetSupportingDocumentByIdAsync(id);
            // A missing record gives null instead of a wrapped empty item.
            return document == null ? null : new DocumentItem(document);
        }

        #region ISupportingDocumentAgent

        public async Task<SupportingDocument> GetSupportingDocumentByIdAsync(Guid id)
        {
            using (var unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new SupportingDocumentService(unitOfWork).GetSupportingDocumentByIdAsync(id);
            }
        }

        public async Task<IEnumerable<DocumentItem>> GetSupportingDocumentsByMaintenanceIdAsync(Guid maintenanceId)
        {
            using (var unitOfWork = new EFRepositoryUnitOfWork())
            {
                // ToList builds the DocumentItem list while the unit of work is still open. The
                // folder-name and insert methods instead return a projection that runs only when
                // the caller enumerates it.
                return (await new SupportingDocumentService(unitOfWork).GetSupportingDocumentsByMaintenanceIdAsync(maintenanceId)).Select(document => new DocumentItem(document)).ToList();
            }
        }

        public async Task<int> AddSupportingDocumentReferenceAsync(DocumentItem document)
        {
            using (var unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new SupportingDocumentService(unitOfWork).AddSupportingDocumentReferenceAsync(document);
            }
        }

        public async Task<int> AddSupportingDocumentAsync(DocumentItem document)
        {
            using (var unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new SupportingDocumentService(unitOfWork).AddSupportingDocumentAsync(document);
            }
        }

        public async Task<int> UpdateSupportingDocumentAsync(DocumentItem document)
        {
            using (var unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new SupportingDocumentService(unitOfWork).UpdateSupportingDocumentAsync(document);
            }
        }

        public async Task AssociateSupportingDocumentWithMaintenanceAsync(Guid maintenanceId, List<Guid> supportingDocumentsIds)
        {
            using (var unitOfWork = new EFRepositoryUnitOfWork())
            {
                await new SupportingDocumentService(unitOfWork).AssociateSupportingDocumentWithMaintenanceAsync(maintenanceId, supportingDocumentsIds);
            }
        }

        public async Task<int> DeleteSupportingDocumentAsync(DocumentItem document)
        {
            using (var unitOfWork = new EFRepositoryUnitOfWork())
            {
                return await new SupportingDocumentService(unitOfWork).DeleteSupportDocumentAsync(document);
            }
        }

        #endregion
    }
}
