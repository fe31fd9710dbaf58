/*
 * Narrows maintenances to one vehicle while keeping the inherited IsDeleted filter, which stays
 * false unless the caller sets it.
 */
using System;
using Jalvelix.EF.Models;
using System.Linq.Expressions;

namespace Jalvelix.Specification.Business
{
    /// <summary>
    /// The maintenances of a vehicle that are not deleted.
    /// </summary>
    public class MaintenanceByVehicleIdSpecification : MaintenanceSpecification
    {
        private Guid _VehicleId;

        public MaintenanceByVehicleIdSpecification(Guid vehicleId) : base()
        {
            _VehicleId = vehicleId;
        }

        public override Expression<Func<Maintenance, bool>> Predicate()
        {
            // The captured _VehicleId becomes a query parameter when EF translates the expression.
            return m => m.VehicleId == _VehicleId && m.IsDeleted == IsDeleted;
        }
    }
}
