using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvelix.EF.Models
{
	public class SupportingDocument
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string FolderName { get; set; }
		public string FileName { get; set; }
		public string Extension { get; set; }
		/// <summary>
		/// Nullable, so a document can exist without a maintenance record. This differs from
		/// Maintenance, whose links are all required.
		/// </summary>
		public Guid? MaintenanceId { get; set; }
		public Maintenance Maintenance { get; set; }
		public DateTime CreatedDate { get; set; }
		public DateTime LastUpdatedDate { get; set; }

		/// <summary>
		/// 1 once the iCloud sync has sent the record, 0 until then.
		/// </summary>
		public int TransmitStatus { get; set; }

		/// <summary>
		/// The record's Id, as the iCloud sync names it.
		/// </summary>
		[NotMapped]
		public Guid Guid { get => Id; set => Id = value; }
	}
}
