using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jalvelix.Models;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The documents of one record as the documents page selects them: the record's key (the folder its files
    /// are in), the media its documents take, their state and the day they are for, and those attached so far.
    /// </summary>
    public class SelectableSupportDocumentViewModel : ViewModelBase
    {
        Uri _ThumbnailUri;

        /// <summary>
        /// The records whose documents are being selected besides this one.
        /// </summary>
        public static List<SelectableSupportDocumentViewModel> SelectableSupportDocuments { get; } = new List<SelectableSupportDocumentViewModel>();

        public Guid Id { get; set; }

        public Guid ParentId { get; set; }

        public string NeededMediaType { get; set; } = "image";

        public string Status { get; set; }

        public string DateDone { get; set; }

        public SelectableSupportDocumentViewModel Selected => this;

        public SupportDocumentCacheStore CacheStore { get; } = new SupportDocumentCacheStore();

        /// <summary>
        /// The picture the record shows for its documents.
        /// </summary>
        public Uri ThumbnailUri
        {
            get => _ThumbnailUri;
            set => SetProperty(ref _ThumbnailUri, value);
        }

        /// <summary>
        /// Names the document in the folder of its record's documents; none when the file is attached already and may
        /// not be again.
        /// </summary>
        public DocumentItem Register(DocumentItem document, Guid folderName, Guid? maintenanceId)
        {
            var fileName = Path.GetFileName(document.File.Path);
            if (!DocumentItem.AllowCacheHomonyms && CacheStore.Documents.Any(d => d.OriginalFileName == fileName))
                return null;

            document.Id = Guid.NewGuid();
            document.Name = document.Name ?? Path.GetFileNameWithoutExtension(fileName);
            document.OriginalFileName = fileName;
            document.FileExtension = Path.GetExtension(fileName);
            document.FolderName = folderName.ToString();
            document.FileName = document.Id + document.FileExtension;
            document.FilePath = document.File.Path;
            document.MaintenanceId = maintenanceId;
            return document;
        }

        /// <summary>
        /// Whether the record's documents were due before today and it holds none.
        /// </summary>
        public bool IsOverdue(SelectableSupportDocumentViewModel selectableForm)
        {
            return DateTime.TryParse(selectableForm.DateDone, out var dateDone) && dateDone < DateTime.Today && selectableForm.CacheStore.Documents.Count == 0;
        }
    }
}
