using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;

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

        public async Task<int> AddAsync(DocumentItem document)
        {          
            await _UnitOfWork.SupportingDocuments.AddAsync(new SupportingDocument()
            {
                Id = document.Id,
                MaintenanceId = document.MaintenanceId,
                DateTaken = document.DateTaken,
                DateReceived = document.DateReceived,
                Description = document.Description,
                OriginalFileName = document.FileName,
                UpdatedBy = document.UpdatedBy,
                UpdatedDate = document.UpdatedDate
            });
            
            return await _UnitOfWork.SaveChangesAsync();
        }
        public async Task<int> AddExAsync(DocumentItem document)
        {
            await _UnitOfWork.SupportingDocuments.AddAsync(document);
            return await _UnitOfWork.SaveChangesAsync();
        }
        public async Task<SupportingDocument> GetAsync(Guid id)
        {
            return await _UnitOfWork.SupportingDocuments.GetByIdAsync(id);
        }
        public async Task SaveAsync(List<Guid> supportingDocumentsIds, Guid maintenanceId)
        {

            foreach (var document in supportingDocumentsIds)
            {
                var changingDocument = await _UnitOfWork.SupportingDocuments.GetByIdAsync(document);
                changingDocument.MaintenanceId = maintenanceId;
                changingDocument.UpdatedBy = Settings.UserLogin;
                changingDocument.UpdatedDate = DateTime.Now;
                await _UnitOfWork.SaveChangesAsync();

            }           
        }
        public async Task<int> AddWithPreferencesAsync(DocumentItem document)
        {
           
            var preference = await _UnitOfWork.Preferences.GetPreferencesAsync();
            if (preference.StoreSupportivePaperworkIn == (int)FileStorage.Database)
            {
                await _UnitOfWork.SupportingDocuments.AddAsync(new SupportingDocument()
                {
                    Id = document.Id,
                    MaintenanceId = document.MaintenanceId,
                    DateTaken = document.DateTaken,
                    DateReceived = document.DateReceived,
                    Description = document.Description,
                    OriginalFileName = document.FileName,
                    UpdatedBy = document.UpdatedBy,
                    UpdatedDate = document.UpdatedDate,
                    DocumentData = document.DocumentData
                });
                return await _UnitOfWork.SaveChangesAsync();                
            }

            
            document.DocumentFolder = preference.SharepointDocumentArchiveLocation[0];

            
            return 0;
        }

        public async Task<IEnumerable<SupportingDocument>> GetSupportingDocumentsByFolderNameAsync(string folderName)
        {
            return await _UnitOfWork.SupportingDocuments.GetSupportingDocumentsAsync(folderName);
        }

        public async Task<IEnumerable<SupportingDocument>> GetSupportingDocumentsByFolderNameAndMaintenanceIdAsync(Guid maintenanceId)
        {
            return await _UnitOfWork.SupportingDocuments.GetSupportingDocumentsAsync(maintenanceId);
        }
        public async Task<int> UpdateAsync(DocumentItem document)
        {
            var doc = await _UnitOfWork.SupportingDocuments.GetByIdAsync(document.Id);
            
            doc.Description = document.Description;
            doc.MaintenanceId = document.MaintenanceId;
            doc.OriginalFileName = document.FileName;
            doc.DateTaken = document.DateTaken;
            doc.DateReceived = document.DateReceived;
            doc.DocumentData = (document.DocumentData == null && doc.DocumentData != null) ? doc.DocumentData : document.DocumentData;
            doc.UpdatedBy = document.UpdatedBy;
            doc.UpdatedDate = document.UpdatedDate;
           
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task UpdateWithPreferencesAsync(SupportingDocument document)
        {
            await _UnitOfWork.SaveChangesAsync();
        }

        public async Task DeleteAsync(Guid id)
        {
            var preference = await _UnitOfWork.Preferences.GetPreferencesAsync();
            if (preference ==null || preference.StoreSupportivePaperworkIn == (int)FileStorage.Database)
            {
                _UnitOfWork.SupportingDocuments.Remove(await _UnitOfWork.SupportingDocuments.GetByIdAsync(id));
            }
            
            await _UnitOfWork.SaveChangesAsync();
        }

    }
}
