using System;
using System.IO;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.UoW;
using Jalvelix.IContracts;
using System.Collections.Generic;
using System.Linq;
using Jalvelix.EF.Models;

namespace Jalvelix.Agents
{
    public class SupportingDocumentAgent : AgentBase, ISupportingDocumentAgent
    {
        public SupportingDocumentAgent() : base()
        {
        }

        public async Task<IEnumerable<DocumentItem>> GetSupportingDocument()
        {
            return await Task<IEnumerable<Jalvelix.EF.Models.SupportingDocument>>(async user =>
            {
                return await Connection.SupportingDocument.GetAll();
            });
        }
        public Task RemoveSupportingDocument(Guid maintenanceId,List<Guid> supportingDocumentsIds)
        {
            return Task(async user =>
            {
                await Connection.DocumentMaintenanceRecord.RemoveCollectionByItemIds(maintenanceId, supportingDocumentsIds);
            });
        }
        public async Task<IEnumerable<DocumentItem>> InsertSupportingDocument(Guid maintenanceId, Stream stream)
        {
            return await Task<IEnumerable<Jalvelix.EF.Models.SupportingDocument>>(async user => {

                var itemId = await Connection.SupportingDocument.Insert(stream);

                if (itemId != default)
                {
                    await Connection.DocumentMaintenanceRecord.Insert(maintenanceId: maintenanceId, itemId: itemId);
                }

                var documents = await Connection.DocumentMaintenanceRecord.GetAll(maintenanceId: maintenanceId);

                return documents.Select(document => document.Item);
            });
        }
        public async Task<IEnumerable<DocumentItem>> InsertSupportingDocument(string folderName,bool isMaintenance = false)
        {
            return await Task<IEnumerable<Jalvelix.EF.Models.SupportingDocument>>(async user => {

                 return await Connection.SupportingDocument.GetAllByFolderName(folderName);

            });
        }

        public async Task<DocumentItem> GetSupportingDocumentAsy(Guid id)
        {
            return await Task<Jalvelix.EF.Models.SupportingDocument>(async user => await Connection.SupportingDocument.Get(id));
        }
    }
}
