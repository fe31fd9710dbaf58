using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvelix.EF.Models
{
	public class ScheduledService
	{
		public Guid Id { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public DateTime ServiceDueDate { get; set; }
		/// <summary>
		/// The time of day is kept apart as text, so ServiceDueDate alone does not give the moment
		/// of the service.
		/// </summary>
		public string ServiceTime { get; set; }
		public int EventAlarmType { get; set; }
		public Guid VehicleId { get; set; }
		public virtual Vehicle Vehicle { get; set; }
		public Guid ShopId { get; set; }
		public virtual Shop Shop { get; set; }
		/// <summary>
		/// Separate from IsDeleted: a completed service stays a live record.
		/// </summary>
		public bool IsCompleted { get; set; }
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
	}
}
