/*
 * Entity Framework model of a media file belonging to a vehicle, with a separate video file name
 * and duration, pin and tag flags, a Sequence number and a sync flag.
 */
using System;

namespace Jalvelix.EF.Models
{
    public class Media
    {
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string FileName { get; set; }
		public string Extension { get; set; }
		public int MediaFileType { get; set; }
		public string Duration { get; set; }
		public string VideoFileName { get; set; }
		public Guid VehicleId { get; set; }
		public Vehicle Vehicle { get; set; }
		public bool IsPinned { get; set; }
		public bool IsTagged { get; set; }
		/// <summary>
		/// Here LastUpdatedDate is a DateTime rather than text, and there is no IsDeleted flag.
		/// </summary>
		public DateTime LastUpdatedDate { get; set; }
		public DateTime DateTaken { get; set; }
		public bool NeedsRefresh { get; set; }
		public int Sequence { get; set; }

		/// <summary>
		/// 1 once the iCloud sync has sent the record, 0 until then.
		/// </summary>
		public int TransmitStatus { get; set; }
	}
}
