/*
 * Builds a LINQ predicate over maintenance records from a deleted flag, an optional vehicle id and
 * optional text. The constructor only stores the criteria, and Predicate turns them into an
 * expression on each call.
 */
using System;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification.Business
{
    public class MaintenanceSearchSpecification : Specification<Maintenance>
    {
        private Guid? _VehicleId;
        private bool _IsDeleted;
        private string _Filter;
        private Expression<Func<Maintenance, bool>> _Predicate;

        public MaintenanceSearchSpecification(Guid? veheicleId, string filter, bool isDeleted = false) :base()
        {
            _VehicleId = veheicleId;
            _Filter = filter;
            _IsDeleted = isDeleted;
        }

        /// <summary>
        /// The maintenances of the vehicle (of every vehicle when none is given) whose name or description holds the filter.
        /// </summary>
        public override Expression<Func<Maintenance, bool>> Predicate()
        {
            // The text matches if either Name or Description contains it, so "brake" found only in
            // the name still passes. A null vehicle id or an empty filter removes that test,
            // leaving only the deleted-flag check when both are absent.
            _Predicate = m => m.IsDeleted == _IsDeleted
                              && (_VehicleId == null || m.VehicleId == _VehicleId)
                              && (string.IsNullOrEmpty(_Filter) || m.Name.Contains(_Filter) || m.Description.Contains(_Filter));
            return _Predicate;
        }
    }
}
