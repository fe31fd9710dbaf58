using System;

namespace Jalvelix.EF.Models
{
	public class ScheduledService
	{
		public Guid Id { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public DateTime ServiceDueDate { get; set; }
		public string ServiceTime { get; set; }
		public int EventAlarmType { get; set; }
		public Guid VehicleId { get; set; }
		public virtual Vehicle Vehicle { get; set; }
		public Guid ShopId { get; set; }
		public virtual Shop Shop { get; set; }
		public bool IsCompleted { get; set; }
		public string LastUpdatedDate { get; set; }
		public bool IsDeleted { get; set; }
	}
}
