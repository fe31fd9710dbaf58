/*
 * Holds a vehicle id that can be assigned through VehicleId but not read back through it.
 */
using System;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification.Models
{
    public class VehicleSpecificationItem
    {
        Guid _VehicleId;
        public Guid VehicleId { set => _VehicleId = value; }
    }
}
