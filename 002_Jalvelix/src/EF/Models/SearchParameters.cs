/*
 * Plain parameter classes with only settable auto-properties and no logic, so anything left unset
 * keeps its type default: 0 for CurrentPage, NumberPerPage and IsEstimated, false for flags,
 * Guid.Empty for Guid filters, DateTime.MinValue for dates and null for strings. Seven of the ten
 * classes declare no members.
 */
using System;

namespace Jalvelix.EF.Models
{
    // What the iCloud sync asks for when it reads the local records to compare with iCloud's. The sync
    // asks for no filter and for every record (the CloudKit classes' GetData read them all).

    public class ShopSearchParameters
    {
    }

    /// <summary>
    /// Vehicle query: a page position from CurrentPage and NumberPerPage, owner and manufacturer
    /// Guid filters, an active flag and free search text.
    /// </summary>
    public class VehicleSearchParameters
    {
        public int CurrentPage { get; set; }
        public bool IsActiveFilter { get; set; }
        public Guid ManufacturerFilter { get; set; }
        public int NumberPerPage { get; set; }
        public Guid OwnerFilter { get; set; }
        public string SearchText { get; set; }
    }

    public class MileageSearchParameters
    {
    }

    public class ScheduledServiceSearchParameters
    {
    }

    public class EmergencyContactSearchParameters
    {
    }

    public class InsuranceCompanySearchParameters
    {
    }

    public class VehicleInsuranceSearchParameters
    {
    }

    public class SupportingDocumentSearchParameters
    {
    }

    /// <summary>
    /// Adds a From/To date window, shop, part line and category Guid filters, and three boolean
    /// switches beside the vehicle filter and paging.
    /// </summary>
    public class MaintenanceSearchParameters
    {
        public int CurrentPage { get; set; }
        public int NumberPerPage { get; set; }
        public string MaintenanceType { get; set; }
        public Guid VehicleFilter { get; set; }
        public DateTime FromDateFilter { get; set; }
        public DateTime ToDateFilter { get; set; }
        public Guid ShopFilter { get; set; }
        public Guid PartLineFilter { get; set; }
        public Guid CategoryFilter { get; set; }
        public bool ByPieceNumber { get; set; }
        public bool ByOdometer { get; set; }
        public string SearchText { get; set; }
        public bool OnlyIncludeDuplicates { get; set; }
    }

    /// <summary>
    /// Follows the same shape for expenses; IsEstimated is an int while every other switch here is
    /// a bool.
    /// </summary>
    public class ExpenseSearchParameters
    {
        public int CurrentPage { get; set; }
        public Guid ExpenseTypeFilter { get; set; }
        public DateTime FromDateFilter { get; set; }
        public DateTime ToDateFilter { get; set; }
        public Guid CategoryFilter { get; set; }
        public bool ByCurrency { get; set; }
        public int IsEstimated { get; set; }
        public int NumberPerPage { get; set; }
        public bool OnlyIncludeDuplicates { get; set; }
        public Guid PaymentMethodFilter { get; set; }
        public string SearchText { get; set; }
        public Guid VehicleFilter { get; set; }
    }
}
