using System;

namespace Jalvelix.EF.Models
{
	public class SupportingDocument
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string FolderName { get; set; }
		public string FileName { get; set; }
		public string Extension { get; set; }
		public Guid? MaintenanceId { get; set; }
		public Maintenance Maintenance { get; set; }
		public DateTime CreatedDate { get; set; }
		public DateTime LastUpdatedDate { get; set; }
	}
}
