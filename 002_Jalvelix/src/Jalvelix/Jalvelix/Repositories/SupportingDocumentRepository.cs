using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.IContracts.iOS;
using Jalvelix.Models;

namespace Jalvelix.Repositories
{
	public class SupportingDocumentRepository : EntityRepositoryBase<SupportingDocument, DatabaseContext>, ISupportingDocumentRepository
	{
		/// <summary>
		/// Update the supporting document values.
		/// </summary>
		/// <param name="supportingDocument">SupportingDocument - supporting document object we want to update</param>
		public void UpdateSupportingDocument(SupportingDocument supportingDocument)
		{
			_context.Set<SupportingDocument>().Update(supportingDocument);
		}

		/// <summary>
		/// Add a supporting document to the context.
		/// </summary>
		/// <param name="supportingDocument">SupportingDocument - the supporting document we want to add</param>
		public async Task Add(SupportingDocument supportingDocument)
		{
			await _context.Set<SupportingDocument>().AddAsync(supportingDocument);
		}

		/// <summary>
		/// Get an existing supporting document from the database by using its id.
		/// </summary>
		/// <param name="id">Guid - supporting document id </param>
		/// <returns>Task SupportingDocument - the supporting document we wanted</returns>
		public async Task<SupportingDocument> GetSupportingDocumentById(Guid id)
		{
			return await _context.Set<SupportingDocument>().FirstOrDefaultAsync(o => o.Id == id);
		}

		/// <summary>
		/// Get an existing supporting document from the database by using in it order folder name.
		/// </summary>
		/// <param name="folderName">string - order folder name</param>
        /// <returns>Task IEnumerable<SupportingDocument> - supporting documents we want</returns>
		public async Task<IEnumerable<SupportingDocument>> GetSupportingDocumentsByOrderFolderName(string folderName)
		{
			return await _context.Set<SupportingDocument>().Where(s => s.OrderFolderName == folderName).ToListAsync();
		}

        /// <summary>
        /// Get an existing supporting document from the database by using in it maintenance id.
        /// </summary>
        /// <param name="maintenanceId">Guid - maintenance id</param>
        /// <returns>Task IEnumerable<SupportingDocument> - supporting documents we want</returns>
        public async Task<IEnumerable<SupportingDocument>> GetSupportingDocumentsByMaintenanceId(Guid maintenanceId)
        {
            return await _context.Set<SupportingDocument>().Where(s => s.MaintenanceId == maintenanceId).ToListAsync();
        }

		/// <summary>
		/// Add multiple supporting documents that have already been uploaded.
		/// </summary>
		/// <param name="supportingDocuments">DocumentItem - documents we want to add</param>
        /// <returns>Task List<DocumentItem> - successfully added documents</returns>
		public async Task<List<DocumentItem>> AddMultipleSupportingDocumentsAsync(IEnumerable<DocumentItem> supportingDocuments)
		{
			var fileSvc = Xamarin.Forms.DependencyService.Get<IFileService>();

            // make a working list so we can keep track of what has already been handled
            var workingListOfSupportingDocuments = new HashSet<DocumentItem>();
            // documents that were saved successfully
            var uploadedDocuments = new List<DocumentItem>();
            
            var documentsToSave = new List<DocumentItem>();
			foreach (var document in supportingDocuments)
			{
				// if file has been uploaded
				if (document.IsUploaded)
				{
					// get folder name
					var orderFolderName = document.FillOrderMainFolderName();

					// check if the file exists
					var packagedFile = await fileSvc.GetFileAsync(orderFolderName, document.FileName, IFileService.TargetLocation.Documents);

					if (packagedFile != null)
					{
						document.File = packagedFile.DataArray;

                        // add to working list
                        workingListOfSupportingDocuments.Add(document);
                        
                        documentsToSave.Add(document);
                    }
				}
			}

			var firstOrderFolderName = documentsToSave.FirstOrDefault()?.OrderFolderName;

			// must check that we haven't added the document
			var foundDocuments = from document in documentsToSave
								 join sqlData in await (from image in _context.Set<SupportingDocument>()
                                                 where image.OrderFolderName == firstOrderFolderName
                                                 select image).ToListAsync()
								 on new { document.AttachmentId, document.Revision, document.TabName } equals new { sqlData.AttachmentId, sqlData.Revision, sqlData.TabName }
								 select document;

			documentsToSave = documentsToSave.Except(foundDocuments).ToList();


            // add documents to the database
            foreach (var document in documentsToSave)
			{
				try
				{
					var newDoc = Map.ToSupportingDocument(document);

					await Add(newDoc);
					await SaveChangesAsync();


                    // handle working lists - remove from working list on success, add to uploaded on success
                   workingListOfSupportingDocuments.Remove(document); // need to axe it anyways
                    uploadedDocuments.Add(document);
                }
                catch (Exception e)
				{
                    // documents that could not be saved are not returned
                }
			}

            return uploadedDocuments;
		}
    }
}
