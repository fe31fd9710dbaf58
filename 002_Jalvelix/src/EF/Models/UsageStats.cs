/*
 * A behaviourless record of app usage keyed by a Guid: nullable event timestamps, a login counter,
 * platform and device strings, boolean flags and the activated preferences held in one string.
 */
using System;

namespace Jalvelix.EF.Models
{
    public class UsageStats
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Each DateTime? stays null until set, so an absent event has no MinValue placeholder.
        /// </summary>
        public DateTime? AppLaunchedDate { get; set; }
        public DateTime? ExpenseAddedDate { get; set; }
        public DateTime? MaintenanceAddedDate { get; set; }
        public int NumberOfLogins { get; set; }
        public string PlatformVersion { get; set; }
        public string PlatformName { get; set; }
        public string Device { get; set; }
        public string Model { get; set; }
        public string Type { get; set; }
        public DateTime? VehicleImageAddedDate { get; set; }
        public DateTime? VehicleModelAddedDate { get; set; }
        public DateTime? PurchaseAddedDate { get; set; }
        public bool GetReminded { get; set; }
        public bool OdometerOverload { get; set; }
        public bool OverallExpense { get; set; }
        public bool SpecificVehicle { get; set; }
        public DateTime? WhenDidLastApplicationUpgradeHappen { get; set; }
        public string WhichPreferencesAreActivated { get; set; }
        /// <summary>
        /// Nullable, unlike NumberOfLogins, which is 0 when unset.
        /// </summary>
        public int? NoOfVehicleAdded { get; set; }
    }
}
