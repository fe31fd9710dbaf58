using System;
using Jalvelix.Validation;
using Jalvelix.Enums;

namespace Jalvelix.Models {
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
			Clear ();
			IsValid = true;
			Errors.Clear ();
		}
    }
}
