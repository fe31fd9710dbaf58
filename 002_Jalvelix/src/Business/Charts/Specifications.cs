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
        }
    }
}
