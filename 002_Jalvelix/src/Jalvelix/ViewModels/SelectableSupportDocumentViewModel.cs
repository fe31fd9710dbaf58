using System;
using System.Collections.Generic;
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
        /// Whether the record's documents were due before today and it holds none.
        /// </summary>
        public bool IsOverdue(SelectableSupportDocumentViewModel selectableForm)
        {
            return DateTime.TryParse(selectableForm.DateDone, out var dateDone) && dateDone < DateTime.Today && selectableForm.CacheStore.Documents.Count == 0;
        }
    }
}
