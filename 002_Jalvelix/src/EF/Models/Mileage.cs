using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;

namespace Jalvelix.EF.Models
{
	public class Mileage
	{
		public Guid Id { get; set; }
		public decimal RouteValue { get; set; }
		public string Description { get; set; }
		public decimal CostPerMile { get; set; }
		/// <summary>
		/// Stored rather than derived, so it does not follow a later change to RouteValue or
		/// CostPerMile.
		/// </summary>
		public decimal TripCost { get; set; }
		public bool IsReimbursed { get; set; }
		public DateTime CreatedDate { get; set; }
		public Guid VehicleId { get; set; }
		public virtual Vehicle Vehicle { get; set; }
		public string LastUpdatedDate { get; set; }
		public bool IsDeleted { get; set; }

		/// <summary>
		/// The date of the trip, as the lines of another version name it.
		/// </summary>
		[NotMapped]
		public DateTime Timestamp { get => CreatedDate; set => CreatedDate = value; }

		/// <summary>
		/// The distance of the trip, as the lines of another version name it.
		/// </summary>
		[NotMapped]
		public decimal Value { get => RouteValue; set => RouteValue = value; }

		/// <summary>
		/// The date of the trip as text.
		/// </summary>
		[NotMapped]
		public string CreatedDateString
		{
			// Four-digit year first and a 24-hour clock, with no fraction of a second, so a round
			// trip through this property drops milliseconds.
			get => CreatedDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
			// Throws on null or unreadable text; the invariant culture keeps the parse independent
			// of the device language.
			set => CreatedDate = DateTime.Parse(value, CultureInfo.InvariantCulture);
		}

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
