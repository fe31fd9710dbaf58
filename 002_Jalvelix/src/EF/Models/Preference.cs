using System;

namespace Jalvelix.EF.Models
{
	public class Preference
	{
		public Guid Id { get; set; }
		public int PreferenceType { get; set; }
		public int Value { get; set; }
		public string LastUpdatedDate { get; set; }
		public bool IsDeleted { get; set; }
	}
}
