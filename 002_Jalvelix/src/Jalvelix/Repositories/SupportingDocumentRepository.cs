using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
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
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SupportingDocumentRepository(DatabaseContext context) : base(context)
		{
		}

		/// <summary>
		/// The context, and its save, under the names that this repository's first members use.
		/// </summary>
		DatabaseContext _context => _Context;

		Task<int> SaveChangesAsync() => _Context.SaveChangesAsync();

		/// <summary>
		/// Update the supporting document values.
		/// </summary>
		/// <param name="supportingDocument">SupportingDocument - supporting document object we want to update</param>
		public void UpdateSupportingDocument(SupportingDocument supportingDocument)
		{
			// Update marks every property modified; nothing is saved until the unit of work saves.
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
			return await _context.Set<SupportingDocument>().Where(s => s.FolderName == folderName).ToListAsync();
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
				if (document.FileName != null)
				{
					// get folder name
					var orderFolderName = document.FolderName;

					// check if the file exists
					var packagedFile = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, orderFolderName ?? string.Empty, document.FileName);

					// Only documents whose file is on disk go on, and FilePath becomes that full
					// path. Items with no FileName or no file are never returned.
					if (File.Exists(packagedFile))
					{
						document.FilePath = packagedFile;

                        // add to working list
                        workingListOfSupportingDocuments.Add(document);
                        
                        documentsToSave.Add(document);
                    }
				}
			}

			// The Ids are gathered so that one query finds those already stored.
			var documentIdsToSave = documentsToSave.Select(d => d.Id).ToList();

			// must check that we haven't added the document
			var foundDocuments = from document in documentsToSave
								 join sqlData in await (from image in _context.Set<SupportingDocument>()
                                                 where documentIdsToSave.Contains(image.Id)
                                                 select image).ToListAsync()
								 on document.Id equals sqlData.Id
								 select document;

			// Documents whose Id is already in the database are dropped. Except also drops repeats
			// under DocumentItem's equality, so an item is added at most once.
			documentsToSave = documentsToSave.Except(foundDocuments).ToList();


            // add documents to the database
            foreach (var document in documentsToSave)
			{
				SupportingDocument newDoc = null;
				// Each document is saved on its own, so one failing document does not stop the
				// rest.
				try
				{
					newDoc = document.SupportingDocument;

					await Add(newDoc);
					await SaveChangesAsync();


                    // handle working lists - remove from working list on success, add to uploaded on success
                   workingListOfSupportingDocuments.Remove(document); // need to axe it anyways
                    uploadedDocuments.Add(document);
                }
                catch (Exception e)
				{
                    // documents that could not be saved are not returned
                    System.Diagnostics.Debug.WriteLine(e);
                    // A failed entity stays tracked as Added, and the next SaveChanges would try
                    // it again. Detaching it keeps one failure from breaking the documents after
                    // it.
                    if (newDoc != null)
                        _context.Entry(newDoc).State = EntityState.Detached;
                }
			}

            // Only documents that saved are returned; the caller can treat the others as not
            // added.
            return uploadedDocuments;
		}

		#region ISupportingDocumentRepository

		public async Task<SupportingDocument> GetSupportingDocumentByIdAsync(Guid id)
		{
			return await GetSupportingDocumentById(id);
		}

		public async Task<IEnumerable<SupportingDocument>> GetSupportingDocumentsByFolderNameAsync(string folderName)
		{
			return await GetSupportingDocumentsByOrderFolderName(folderName);
		}

		public async Task<IEnumerable<SupportingDocument>> GetSupportingDocumentsByMaintenanceIdAsync(Guid maintenanceId)
		{
			return await GetSupportingDocumentsByMaintenanceId(maintenanceId);
		}

		/// <summary>
		/// Adds the document; the unit of work saves it.
		/// </summary>
		public async Task AddSupportingDocumentAsync(SupportingDocument supportingDocument)
		{
			if (supportingDocument.Id == Guid.Empty)
				supportingDocument.Id = Guid.NewGuid();

			// Both dates get the same instant, so a new document starts with equal created and
			// updated times.
			supportingDocument.CreatedDate = supportingDocument.LastUpdatedDate = DateTime.UtcNow;
			await Add(supportingDocument);
		}

		/// <summary>
		/// Removes the document and the file it holds.
		/// </summary>
		public async Task<int> DeleteSupportingDocumentAsync(DocumentItem document)
		{
			var supportingDocument = await GetSupportingDocumentById(document.Id);
			if (supportingDocument == null)
				return 0;

			// Null parts become empty strings because Path.Combine throws on null.
			var file = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, supportingDocument.FolderName ?? string.Empty, supportingDocument.FileName ?? string.Empty);
			if (File.Exists(file))
				File.Delete(file);

			// The file is removed before the row.
			return await DeleteAsync(supportingDocument);
		}

		/// <summary>
		/// Makes the document the maintenance's; the unit of work saves it.
		/// </summary>
		public async Task<SupportingDocument> AssociateSupportingDocumentWithMaintenanceAsync(Guid maintenanceId, Guid supportingDocumentId)
		{
			var supportingDocument = await GetSupportingDocumentById(supportingDocumentId);
			// An unknown id changes nothing and returns null.
			if (supportingDocument != null)
			{
				supportingDocument.MaintenanceId = maintenanceId;
				supportingDocument.LastUpdatedDate = DateTime.UtcNow;
			}

			return supportingDocument;
		}

		/// <summary>
		/// Adds the documents that are new and updates the others, by Id (as iCloud hands them over).
		/// </summary>
		public async Task<List<DocumentItem>> AddOrUpdateSupportingDocumentsAsync(IEnumerable<DocumentItem> supportingDocuments)
		{
			foreach (var document in supportingDocuments)
			{
				// One query per item against saved rows; Ids in the list must be distinct.
				if (await _context.SupportingDocuments.AnyAsync(d => d.Id == document.Id))
					UpdateSupportingDocument(document.SupportingDocument);
				else
					await Add(document.SupportingDocument);
			}

			await SaveChangesAsync();

			// The items come back as given, with no filtering.
			return supportingDocuments.ToList();
		}

		#endregion
    }
}
