using System;
using Jalvelix.EF.Models;
using Jalvelix.Validation;

namespace Jalvelix.Models {
    /// <summary>
    /// An emergency contact, which converts to and from the database's EmergencyContact.
    /// </summary>
    public class EmergencyContactItem : ValidatableBase
    {
		Guid _Id;
		string _Name;
		string _Phone;
		string _Notes;

		/// <summary>
		/// Neither conversion carries CloudKitTransactionType, so a round trip through the database
		/// resets it to 0.
		/// </summary>
		public int CloudKitTransactionType { get; set; }
		public string LastUpdatedDate { get; set; }
		public bool IsDeleted { get; set; }

		public EmergencyContactItem ()
		{
		}

		/// <summary>
		/// The item of an emergency contact as the database holds it.
		/// </summary>
		public EmergencyContactItem (EmergencyContact contact)
		{
			// A null contact throws NullReferenceException here.
			_Id = contact.Id;
			_Name = contact.Name;
			_Phone = contact.Phone;
			_Notes = contact.Notes;
			LastUpdatedDate = contact.LastUpdatedDate;
			IsDeleted = contact.IsDeleted;
		}

		/// <summary>
		/// The emergency contact as the database holds it.
		/// </summary>
		public EmergencyContact EmergencyContact => new EmergencyContact
		{
			Id = Id,
			Name = Name,
			Phone = Phone,
			Notes = Notes,
			LastUpdatedDate = LastUpdatedDate,
			IsDeleted = IsDeleted,
		};

		/// <summary>
		/// The emergency contact as the database holds it, for the iCloud sync.
		/// </summary>
		public EmergencyContact ToEF () => EmergencyContact;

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

		/// <summary>
		/// LastUpdatedDate, IsDeleted and CloudKitTransactionType keep their values.
		/// </summary>
		public void Clear ()
		{
			_Id = Guid.Empty;
			_Name = string.Empty;
			_Phone = string.Empty;
			_Notes = string.Empty;
		}

		public override void Validate ()
		{
			// Always valid, and Errors is emptied on each call.
			IsValid = true;
			Errors.Clear ();
		}
    }
}
