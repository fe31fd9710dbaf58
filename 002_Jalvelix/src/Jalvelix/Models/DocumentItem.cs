using System;
using System.IO;
using Jalvelix.EF.Models;
using Jalvelix.Validation;
using Jalvelix.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvelix.Models {
    /// <summary>
    /// A document attached to a record, with its file in the app's data folder; it converts to and
    /// from SupportingDocument.
    /// </summary>
    public class DocumentItem : ValidatableBase
    {
		Guid _Id;
		string _Name;
		string _FileName;
		string _FileSize;
		string _FolderName;
		string _FolderDisplayName;
		string _Directory;

		string _NameCapitalized;
		DateTime _CreatedDate;

		string _CreatedDateDisplay;

		int _DocumentType;
		DateTime _LastUpdatedDate;
		int _Sequence;
		int _Template;

		/// <summary>
		/// Of the properties below, only FileExtension and MaintenanceId travel to and from
		/// SupportingDocument. The constructor rebuilds FilePath, and the others keep their
		/// defaults after a round trip.
		/// </summary>
		public Guid FolderId { get; set; }
		public string FileExtension { get; set; }
		public string FilePath { get; set; }
		public int CloudKitTransactionType { get; set; }
		public bool IsTagged { get; set; }
		public bool IsOnDeviceOnly { get; set; }
		public string ShareId { get; set; }
		public string OriginalFileName { get; set; }
		public bool IsSubFolderCellItem { get; set; }
		public Guid? MaintenanceId { get; set; }
		public Guid? VehicleId { get; set; }
		public Guid? VehicleInsuranceId { get; set; }
		public string VideoFileName { get; set; }
		public MediaFileType MediaFileType { get; set; }

		public DocumentItem ()
		{
		}

		/// <summary>
		/// The item of a document as the database holds it; its file is in the app's data folder.
		/// </summary>
		public DocumentItem (SupportingDocument document)
		{
			// A null document throws NullReferenceException here.
			_Id = document.Id;
			_Name = document.Name;
			_FolderName = document.FolderName;
			_FileName = document.FileName;
			FileExtension = document.Extension;
			MaintenanceId = document.MaintenanceId;
			_CreatedDate = document.CreatedDate;
			_LastUpdatedDate = document.LastUpdatedDate;
			// Only this constructor or the setter sets Directory, so the parameterless constructor
			// leaves it null.
			_Directory = FileSystem.AppDataDirectory;
			// With FolderName "a" and FileName "b.pdf", the path is AppDataDirectory, then "a",
			// then "b.pdf", joined by Path.Combine. A null folder or file name counts as empty.
			FilePath = System.IO.Path.Combine(_Directory, LocalFileName);
			// A FolderName that does not parse as a Guid gives Guid.Empty instead of throwing.
			SelectableSupportDocumentGuid = Guid.TryParse(document.FolderName, out var record) ? record : Guid.Empty;
		}

		/// <summary>
		/// The document as the database holds it.
		/// </summary>
		public SupportingDocument SupportingDocument => new SupportingDocument
		{
			Id = Id,
			Name = Name,
			FolderName = FolderName,
			FileName = FileName,
			Extension = FileExtension,
			MaintenanceId = MaintenanceId,
			CreatedDate = CreatedDate,
			LastUpdatedDate = LastUpdatedDate,
		};

		/// <summary>
		/// The document as the database holds it, for the iCloud sync.
		/// </summary>
		public SupportingDocument ToEF () => SupportingDocument;

		#region iCloud

		/// <summary>
		/// The document's Id, as its record in iCloud names it.
		/// </summary>
		public Guid RecordId
		{
			// RecordId and Id are one value, so setting either sets both.
			get => Id;
			set => Id = value;
		}

		/// <summary>
		/// The folder of the document's file in the app's data folder.
		/// </summary>
		public string RelativePath
		{
			// RelativePath is FolderName under another name, so setting one sets the other.
			get => FolderName;
			set => FolderName = value;
		}

		/// <summary>
		/// The document's file, as iCloud hands it on.
		/// </summary>
		public byte[] SupportingDocumentBlob { get; set; }

		/// <summary>
		/// Whether the document changed since it came from iCloud.
		/// </summary>
		public bool IsModified { get; set; }

		#endregion

		#region The documents page

		/// <summary>
		/// Whether a file that the record holds already may be attached again.
		/// </summary>
		public static bool AllowCacheHomonyms { get; set; }

		/// <summary>
		/// The kind of media the document holds: "image", "video", "audio" or "document".
		/// </summary>
		public string ContentType { get; set; }

		/// <summary>
		/// The file that the person picked, took or recorded for the document.
		/// </summary>
		public MediaFile File { get; set; }

		/// <summary>
		/// The record whose documents the document is among: the folder its file is in.
		/// </summary>
		public Guid SelectableSupportDocumentGuid { get; set; }

		public ImageSource Thumbnail { get; set; }

		public string Description { get; set; }

		public StorageTypes StorageType { get; set; }

		public string Status { get; set; }

		public string DateCreated { get; set; }

		public string DateDone { get; set; }

		/// <summary>
		/// Where the file is in the app's data folder.
		/// </summary>
		public string LocalFileName => System.IO.Path.Combine(FolderName ?? string.Empty, FileName ?? string.Empty);

		public ImageSource PreparePicturePreview (MediaFile file)
		{
			// A null file throws NullReferenceException, and the image is loaded from its Path.
			return ImageSource.FromFile(file.Path);
		}

		/// <summary>
		/// Two items of the same document are the same.
		/// </summary>
		public override bool Equals (object obj)
		{
			// Items with the same Id are equal whatever else differs. Items not yet given an Id
			// all share Guid.Empty and so are equal to each other.
			return obj is DocumentItem other && other.Id == Id;
		}

		/// <summary>
		/// Hashes by Id alone, in step with Equals.
		/// </summary>
		public override int GetHashCode ()
		{
			return Id.GetHashCode();
		}

		/// <summary>
		/// The new item's Id stays Guid.Empty, and it has no FolderName, FileName or FilePath.
		/// </summary>
		public static DocumentItem CaptureFactory (MediaFile file, string contentType, Guid selectableSupportDocumentGuid, string description)
		{
			return new DocumentItem
			{
				File = file,
				ContentType = contentType,
				SelectableSupportDocumentGuid = selectableSupportDocumentGuid,
				Description = description
			};
		}

		#endregion

		public Guid Id {
			get { return _Id; }
			set { _Id = value; }
		}

		public string Name {
			get { return _Name; }
			set { _Name = value; }
		}

		public string FileName {
			get { return _FileName; }
			set { _FileName = value; }
		}

		public string FileSize {
			get { return _FileSize; }
			set { _FileSize = value; }
		}

		public string FolderName {
			get { return _FolderName; }
			set { _FolderName = value; }
		}

		public string FolderDisplayName {
			get { return _FolderDisplayName; }
			set { _FolderDisplayName = value; }
		}

		public string Directory {
			get { return _Directory; }
			set { _Directory = value; }
		}

		public string NameCapitalized {
			get { return _NameCapitalized; }
			set { _NameCapitalized = value; }
		}

		public DateTime CreatedDate {
			get { return _CreatedDate; }
			set { _CreatedDate = value; }
		}

		public string CreatedDateDisplay {
			get { return _CreatedDateDisplay; }
			set { _CreatedDateDisplay = value; }
		}

		public int DocumentType {
			get { return _DocumentType; }
			set { _DocumentType = value; }
		}

		public int Sequence {
			get { return _Sequence; }
			set { _Sequence = value; }
		}

		public int Template {
			get { return _Template; }
			set { _Template = value; }
		}

		public DateTime LastUpdatedDate {
			get { return _LastUpdatedDate; }
			set { _LastUpdatedDate = value; }
		}

		/// <summary>
		/// FolderName, FolderDisplayName, Directory, Template and the auto-properties keep their
		/// values. Both dates become the local time now, not an empty value.
		/// </summary>
		public void Clear ()
		{
			_Id = Guid.Empty;
			_Name = string.Empty;
			_FileName = string.Empty;
			_FileSize = string.Empty;
			_NameCapitalized = string.Empty;
			_CreatedDate = DateTime.Now;
			_CreatedDateDisplay = string.Empty;
			_DocumentType = 0;
			_LastUpdatedDate = DateTime.Now;
			_Sequence = 0;
        }

		public override void Validate ()
		{
			// Validation always passes, and Errors is emptied on each call.
			IsValid = true;
			Errors.Clear ();
		}
    }
}
