using System;
using Jalvelix.Validation;

namespace Jalvelix.Models {
    public class EmergencyContactItem : ValidatableBase
    {
		Guid _Id;
		string _Name;
		string _Phone;
		string _Notes;

		public int CloudKitTransactionType { get; set; }
		public string LastUpdatedDate { get; set; }
		public bool IsDeleted { get; set; }

		public EmergencyContactItem ()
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

		public string Phone {
			get { return _Phone; }
			set { _Phone = value; }
		}

		public string Notes {
			get { return _Notes; }
			set { _Notes = value; }
		}

		public void Clear ()
		{
			_Id = Guid.Empty;
			_Name = string.Empty;
			_Phone = string.Empty;
			_Notes = string.Empty;
		}

		public override void Validate ()
		{
			Clear ();
			IsValid = true;
			Errors.Clear ();
		}
    }
}
