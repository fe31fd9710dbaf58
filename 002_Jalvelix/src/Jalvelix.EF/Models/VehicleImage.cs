/*
 * Data class for one vehicle image holding a path, raw bytes, a description and flags, linked to
 * its owning Vehicle through VehicleId and the Vehicle reference.
 */
using System;

namespace Jalvelix.EF.Models
{
    public class VehicleImage
    {
        
        public Guid Id { get; set; }

        public string ImagePath { get; set; }

        public string ImageDescription { get; set; }

        public byte[] ImageData { get; set; }

        public bool IsProfileImage { get; set; }


        public Guid VehicleId { get; set; }

        public virtual Vehicle Vehicle { get; set; }

        public string LastUpdatedDate { get; set; }

        public bool IsDeleted { get; set; }

    }
}
