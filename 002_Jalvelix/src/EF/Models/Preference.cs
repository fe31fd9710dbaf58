using System;

namespace Jalvelix.EF.Models
{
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
		public bool IsCloudKitSync => PreferenceType == (int)Enums.PreferenceType.CloudKitSync && Value == 1;
	}
}
