/*
 * Data class for one vehicle: its details, readings and dates, plus lists of related maintenance,
 * scheduled services, expenses, mileage entries, images and media. Guid is an unmapped alias that
 * reads and writes Id, so the two always hold the same value.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;

namespace Jalvelix.EF.Models
{
    public class Vehicle
    {
        
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Make { get; set; }

        public string Model { get; set; }

        public int Year { get; set; }

        public int Mileage { get; set; }

        public string Color { get; set; }

        public string OilType { get; set; }

        public string TirePressure { get; set; }

        public string TireMakeSize { get; set; }

        public string Engine { get; set; }

        public string VIN { get; set; }

        public string LicensePlate { get; set; }

        public bool IsPrimaryVehicle { get; set; }

        

        public DateTime PurchaseDate { get; set; }

        /// <summary>
        /// These lists are null unless set or loaded, so code reading them must allow for that.
        /// </summary>
        public List<Maintenance> Maintenances { get; set; }

        public List<ScheduledService> ScheduledServices { get; set; }

        public List<Expense> Expenses { get; set; }

        public List<Mileage> Mileages { get; set; }

        public List<VehicleImage> VehicleImages { get; set; }

        public List<Media> Medias { get; set; }

        /// <summary>
        /// Nullable, so a vehicle may have no cover photo; it is a bare Guid with no navigation
        /// property here.
        /// </summary>
        public Guid? CoverPhotoId { get; set; }

        public string LastUpdatedDate { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// Both readings are stored as text, so comparing them needs parsing first.
        /// </summary>
        public string OdometerReading { get; set; }

        public string OdometerReadingToNotifyAt { get; set; }

        public int? OdometerReadingUnit { get; set; }

        public DateTime? NumberPlateExpiryDate { get; set; }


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
