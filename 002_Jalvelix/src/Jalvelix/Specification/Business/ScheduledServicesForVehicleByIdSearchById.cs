using System;
using Jalvelix.EF.Models;
using System.Linq.Expressions;

namespace Jalvelix.Specification.Business
{
    /// <summary>
    /// The scheduled services of a vehicle whose deleted flag is the one asked for.
    /// </summary>
    public class ScheduledServicesForVehicleByIdSearchById : Specification<ScheduledService>
    {
        private Guid _VehicleId;
        private bool _IsDeleted;

        public ScheduledServicesForVehicleByIdSearchById(Guid vehicleId, bool isDeleted) : base()
        {
            _VehicleId = vehicleId;
            _IsDeleted = isDeleted;
        }

        public override Expression<Func<ScheduledService, bool>> Predicate()
        {
            return s => s.VehicleId == _VehicleId && s.IsDeleted == _IsDeleted;
        }
    }
}
