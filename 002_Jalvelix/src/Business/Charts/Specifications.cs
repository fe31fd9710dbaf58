/*
 * Builds the filter that picks Maintenance rows for a chart: those with a service date in the
 * given year, narrowed to one vehicle when a vehicle id is given.
 */
using System;
using System.Linq.Expressions;
using Jalvelix.EF.Models;
using Jalvelix.Specification;

namespace Jalvelix.Business
{
    public class MaintenanceYearSpecification : Specification<Maintenance>
    {
        private int _Year;
        private Guid? _VehicleId;
        private Expression<Func<Maintenance, bool>> _Predicate;

        public MaintenanceYearSpecification(int year, Guid? vehicleId)
        {
            _Year = year;
            _VehicleId = vehicleId;
            // The lambda reads the stored fields. A null vehicle id makes the vehicle test pass
            // for every row, so the year alone decides which rows match.
            _Predicate = m => m.ServiceDate.Year == _Year && (_VehicleId == null || m.VehicleId == _VehicleId);
        }

        /// <summary>
        /// The maintenances of the year, of the vehicle where one is given.
        /// </summary>
        public override Expression<Func<Maintenance, bool>> Predicate()
        {
            return _Predicate;
        }
    }
}
