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
		public PreferenceCategories PreferenceName { get; set; }
		public DateTime? DateCreated { get; set; }
	}
}
