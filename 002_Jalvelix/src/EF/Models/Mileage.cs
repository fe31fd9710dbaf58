using System;

namespace Jalvelix.EF.Models
{
	public class Mileage
	{
		public Guid Id { get; set; }
		public decimal RouteValue { get; set; }
		public string Description { get; set; }
		public decimal CostPerMile { get; set; }
		public decimal TripCost { get; set; }
		public bool IsReimbursed { get; set; }
		public DateTime CreatedDate { get; set; }
		public Guid VehicleId { get; set; }
		public virtual Vehicle Vehicle { get; set; }
		public string LastUpdatedDate { get; set; }
		public bool IsDeleted { get; set; }
	}
}
