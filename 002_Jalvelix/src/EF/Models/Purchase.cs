using System;

namespace Jalvelix.EF.Models
{
	public class Purchase
	{
		// Records the result of app store purchases; this model does not track last updated or deleted values.

		public Guid Id { get; set; }
		public string PurchaseId { get; set; }
		public string PurchaseToken { get; set; }
		public string PurchaseState { get; set; }
		public string Name { get; set; }
		public int ItemType { get; set; }
		public bool IsFeatureWithinApp { get; set; }
		public int? PurchaseType { get; set; }
		public DateTime? PurchaseDate { get; set; }
		/// <summary>
		/// Not nullable, unlike PurchaseDate and ExpiryDate, so an unset value reads as
		/// DateTime.MinValue.
		/// </summary>
		public DateTime LastPurchasedDate { get; set; }
		public DateTime? ExpiryDate { get; set; }
		public decimal Amount { get; set; }
		public int Quantity { get; set; }
		public DateTime DateOccurred { get; set; }
		public DateTime DateAdded { get; set; }
		/// <summary>
		/// A flag of its own, not the TransmitStatus the other synced models use.
		/// </summary>
		public bool IsSyncd { get; set; }
	}
}
