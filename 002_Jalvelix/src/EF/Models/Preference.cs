using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvelix.EF.Models
{
	/// <summary>
	/// One row per setting: PreferenceType says which setting, Value holds a whole-number setting
	/// and KeyValue a text one.
	/// </summary>
	public class Preference
	{
		public Guid Id { get; set; }
		public int PreferenceType { get; set; }
		public int Value { get; set; }
		public DateTime? LastUpdatedDate { get; set; }
		public bool IsDeleted { get; set; }
		public string PreferenceName { get; set; }
		public DateTime? DateCreated { get; set; }
		public string Name { get; set; }
		public string Name1 { get; set; }
		public bool IsSelected { get; set; }
		public DateTime? DateAdded { get; set; }

		/// <summary>
		/// The value of a preference that keeps a text, such as the id of the media chosen as thumbnail.
		/// </summary>
		public string KeyValue { get; set; }

		/// <summary>
		/// Whether this is the iCloud sync preference, turned on.
		/// </summary>
		public bool IsCloudKitSync => PreferenceType == (int)Enums.PreferenceType.CloudKitSync && Value == (int)Enums.CloudKitSyncValueType.Yes;

		/// <summary>
		/// The preference's value as text, as the report and the dashboard read and write it: its Value.
		/// </summary>
		[NotMapped]
		public string PreferenceValue
		{
			get => Value.ToString();
			// int.Parse throws on null, empty or non-numeric text, so text settings belong in
			// KeyValue.
			set => Value = int.Parse(value);
		}

		/// <summary>
		/// The preference's Id, as the dashboard reads it.
		/// </summary>
		public Guid ID => Id;

		/// <summary>
		/// The vehicle, the state and the dates of a dashboard filter, as the dashboard reads them; this app keeps
		/// no dashboard filter.
		/// </summary>
		[NotMapped]
		public Guid VehicleId { get; set; }
		/// <summary>
		/// Like VehicleId, never stored, so every loaded preference holds the defaults: false and
		/// DateTime.MinValue.
		/// </summary>
		[NotMapped]
		public bool IsActive { get; set; }
		[NotMapped]
		public DateTime DateFrom { get; set; }
		[NotMapped]
		public DateTime DateTo { get; set; }
	}
}
