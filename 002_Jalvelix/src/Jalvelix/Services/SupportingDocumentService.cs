/*
 * Keeps supporting-document records in step with files under the app data directory, through the
 * unit of work given to the constructor. A new document either has its picked file copied into its
 * folder first and is then stored, or is stored for a file already there; both paths end with one
 * save. Updates load the stored record, change a few fields on it and save. Deletion is handed to
 * the repository.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.IContracts.iOS;
using Jalvelix.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvelix.Services
{
    public  class SupportingDocumentService: ISupportingDocumentService
    {
        public IRepositoryUnitOfWork _UnitOfWork;
        private ISupportingDocumentCloudKit _SupportingDocumentCloudKit;
        public SupportingDocumentService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        /// <summary>
        /// Adds the document of a file that is in the app's data folder already.
        /// </summary>
        public async Task<int> AddSupportingDocumentReferenceAsync(DocumentItem document)
        {          
            // Only the identity, link and location fields are copied from the item; the file
            // itself is not touched here.
            await _UnitOfWork.SupportingDocumentRepository.AddSupportingDocumentAsync(new SupportingDocument()
            {
                Id = document.Id,
                MaintenanceId = document.MaintenanceId,
                Name = document.Name,
                FolderName = document.FolderName,
                FileName = document.FileName,
                Extension = document.FileExtension,
            });
            
            return await _UnitOfWork.SaveChangesAsync();
        }
        /// <summary>
        /// Puts the file that the document holds in the app's data folder, in the document's folder, and adds the document.
        /// </summary>
        public async Task<int> AddSupportingDocumentAsync(DocumentItem document)
        {
            // The source stream is closed once the copy finishes, before any database write.
            using (var data = File.OpenRead(document.FilePath))
                await DependencyService.Get<IFileService>().SaveFile(document.FileName, data, FileSystem.AppDataDirectory, document.FolderName);
            // Builds the path from the same three parts passed to SaveFile: AppDataDirectory
            // "/data", folder "f1" and file "a.pdf" give "/data/f1/a.pdf".
            document.FilePath = Path.Combine(FileSystem.AppDataDirectory, document.FolderName, document.FileName);
            await _UnitOfWork.SupportingDocumentRepository.AddSupportingDocumentAsync(document.SupportingDocument);
            return await _UnitOfWork.SaveChangesAsync();
        }
        public async Task<SupportingDocument> GetSupportingDocumentByIdAsync(Guid id)
        {
            return await _UnitOfWork.SupportingDocumentRepository.GetSupportingDocumentByIdAsync(id);
        }
        public async Task AssociateSupportingDocumentWithMaintenanceAsync(Guid maintenanceId, List<Guid> supportingDocumentsIds)
        {

            // Each record is saved on its own pass, so if a later id fails, the records before it
            // keep their new maintenance link.
            foreach (var document in supportingDocumentsIds)
            {
                var changingDocument = await _UnitOfWork.SupportingDocumentRepository.GetSupportingDocumentByIdAsync(document);
                changingDocument.MaintenanceId = maintenanceId;
                changingDocument.LastUpdatedDate = DateTime.Now;
                await _UnitOfWork.SaveChangesAsync();

            }           
        }
        public async Task<IEnumerable<SupportingDocument>> GetSupportingDocumentsByFolderNameAsync(string folderName)
        {
            return await _UnitOfWork.SupportingDocumentRepository.GetSupportingDocumentsByFolderNameAsync(folderName);
        }

        public async Task<IEnumerable<SupportingDocument>> GetSupportingDocumentsByMaintenanceIdAsync(Guid maintenanceId)
        {
            return await _UnitOfWork.SupportingDocumentRepository.GetSupportingDocumentsByMaintenanceIdAsync(maintenanceId);
        }
        public async Task<int> UpdateSupportingDocumentAsync(DocumentItem document)
        {
            // Only Name and MaintenanceId come from the item, plus a UTC stamp; the file location
            // fields keep their stored values. No update call is made, so the save writes the
            // changes made to this loaded record.
            var doc = await _UnitOfWork.SupportingDocumentRepository.GetSupportingDocumentByIdAsync(document.Id);
            
            doc.Name = document.Name;
            doc.MaintenanceId = document.MaintenanceId;
            doc.LastUpdatedDate = DateTime.UtcNow;
           
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task UpdateWithPreferencesAsync(SupportingDocument document)
        {
            // Writes whatever changes the unit of work already holds, so a record obtained through
            // it must be changed before this is called.
            await _UnitOfWork.SaveChangesAsync();
        }

        /// <summary>
        /// Removes the document and the file it holds.
        /// </summary>
        public async Task<int> DeleteSupportDocumentAsync(DocumentItem document)
        {
            // No save follows here; the repository's own return value is passed straight back.
            return await _UnitOfWork.SupportingDocumentRepository.DeleteSupportingDocumentAsync(document);
        }

    }
}
