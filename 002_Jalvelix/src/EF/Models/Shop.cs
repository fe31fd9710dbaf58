/*
 * Entity Framework model of a shop, with address and contact fields, a primary-shop flag, image
 * file names and the maintenance records linked to it. The constants give the iCloud record field
 * name for each stored field except the image names and TransmitStatus, each matching its property
 * name.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;

namespace Jalvelix.EF.Models
{
	public class Shop
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Website { get; set; }
		public string Address { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string ZipCode { get; set; }
		public string Country { get; set; }
		public string Phone { get; set; }
		public string Fax { get; set; }
		public bool IsPrimaryShop { get; set; }
		public string ImagesFolderName { get; set; }
		public string FirstImageFileName { get; set; }
		/// <summary>
		/// Maintenance records whose ShopId points at this shop; Maintenance and ScheduledService
		/// both carry a ShopId.
		/// </summary>
		public List<Maintenance> Maintenances { get; set; }
		public string LastUpdatedDate { get; set; }
		public bool IsDeleted { get; set; }

		/// <summary>
		/// 1 once the iCloud sync has sent the record, 0 until then.
		/// </summary>
		public int TransmitStatus { get; set; }

		/// <summary>
		/// The record's Id, as the iCloud sync names it.
		/// </summary>
		[NotMapped]
		public Guid Guid { get => Id; set => Id = value; }

		#region iCloud record keys

		/// <summary>
		/// Key strings are separate from the property names, so renaming a property leaves its key,
		/// and the record field, unchanged.
		/// </summary>
		public const string NameKey = "Name";
		public const string WebsiteKey = "Website";
		public const string AddressKey = "Address";
		public const string CityKey = "City";
		public const string StateKey = "State";
		public const string ZipCodeKey = "ZipCode";
		public const string CountryKey = "Country";
		public const string PhoneKey = "Phone";
		public const string FaxKey = "Fax";
		public const string IdKey = "Id";
		public const string IsPrimaryShopKey = "IsPrimaryShop";
		public const string LastUpdatedDateKey = "LastUpdatedDate";
		public const string IsDeletedKey = "IsDeleted";

		#endregion
	}
}
