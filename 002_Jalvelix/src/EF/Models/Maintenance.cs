/*
 * Entity Framework model of one vehicle maintenance record: service details, warranty and reminder
 * dates, odometer readings kept as text, and cost. Guid keys tie it to its Vehicle, Shop and
 * Expense, and a list holds its supporting documents.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;

namespace Jalvelix.EF.Models
{
	public class Maintenance
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string ServiceAdvisor { get; set; }
		public DateTime ServiceDate { get; set; }
		public DateTime WarrantyExpirationDate { get; set; }
		public bool HasWarranty { get; set; }
		/// <summary>
		/// Each Guid key pairs with the virtual navigation property below it, and virtual lets
		/// Entity Framework use lazy-loading proxies when they are enabled.
		/// </summary>
		public Guid VehicleId { get; set; }
		public virtual Vehicle Vehicle { get; set; }
		public Guid ShopId { get; set; }
		public virtual Shop Shop { get; set; }
		public Guid ExpenseId { get; set; }
		public virtual Expense Expense { get; set; }
		/// <summary>
		/// Matches SupportingDocument.MaintenanceId, which is nullable.
		/// </summary>
		public List<SupportingDocument> SuppotingDocuments { get; set; }
		public string LastUpdatedDate { get; set; }
		public bool IsDeleted { get; set; }
		public DateTime? MaintenanceDate { get; set; }
		public DateTime? ExpiryDate { get; set; }
		public DateTime? UsableLife { get; set; }
		public DateTime? ReplacementReminderDate { get; set; }
		public string OdometerReading { get; set; }
		public string OdometerReadingToNotifyAt { get; set; }
		public decimal Amount { get; set; }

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
