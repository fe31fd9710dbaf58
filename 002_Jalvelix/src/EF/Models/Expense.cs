using System;
using System.ComponentModel.DataAnnotations.Schema;
using Jalvelix.Models;

namespace Jalvelix.EF.Models
{
    public class Expense
    {
        public Guid Id { get; set; }
        public decimal Amount { get; set; }
       
        public string Description { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public int ExpenseType { get; set; }
        public Guid VehicleId { get; set; }
        public virtual Vehicle Vehicle { get; set; }

        public Maintenance Maintenance { get; set; } 
        public bool IsSystemGenerated { get; set; }
        public string LastUpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
        public double JULIANTIMESTAMP { get; set; }

        #region Fuel
        public string StationName { get; set; }
        public double VehicleMileage { get; set; }
        public string FuellingDistanceUnit { get; set; }
        public string FuelUnit { get; set; }
        public double FuelConsumptionFigure { get; set; }
        public string FuelConsumptionUnit { get; set; }
        public bool IsTankCompletelyFilled { get; set; }
        #endregion

        #region Report
        /// <summary>
        /// The day of the expense, as the report and the dashboard read it: its CreatedDate.
        /// </summary>
        public DateTime Date => CreatedDate;
        /// <summary>
        /// ExpenseDate and DatePurchased, like Date, have no setter and always equal CreatedDate.
        /// Changing CreatedDate moves all three.
        /// </summary>
        public DateTime ExpenseDate => CreatedDate;
        public DateTime DatePurchased => CreatedDate;

        /// <summary>
        /// What was paid, as the report reads it: the Amount.
        /// </summary>
        public decimal ActualCost => Amount;

        /// <summary>
        /// The fuel bought, and the tag and the driver of the expense, as the report reads them; this app's forms
        /// record none of them.
        /// </summary>
        [NotMapped]
        public decimal GasVolume { get; set; }
        /// <summary>
        /// NotMapped, like GasVolume and VehicleDriver: a value set here is not stored, and an
        /// expense read back from the database has it empty.
        /// </summary>
        [NotMapped]
        public string VehicleTag { get; set; }
        [NotMapped]
        public string VehicleDriver { get; set; }
        #endregion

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
