/*
 * Builds a LINQ predicate over scheduled services from a deleted flag, an optional vehicle id and
 * an integer filter mode. Predicate reads the current date and casts the stored integer to
 * ServiceFilterType on each call. Due dates are then judged against that day.
 */
using System;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification.Business
{
    public class ScheduledServiceSearchSpecification : Specification<ScheduledService>
    {
        private Guid? _VehicleId;
        private bool _IsDeleted;
        private int _ServiceFilterType;
        private Expression<Func<ScheduledService, bool>> _Predicate;

        public ScheduledServiceSearchSpecification(Guid? veheicleId, int serviceFilterType, bool isDeleted = false) : base()
        {
            _VehicleId = veheicleId;
            _ServiceFilterType = serviceFilterType;
            _IsDeleted = isDeleted;
        }

        /// <summary>
        /// The scheduled services of the vehicle (of every vehicle when none is given) that the filter
        /// (ServiceFilterType: all, past due, upcoming, completed, past due and upcoming) lets through.
        /// </summary>
        public override Expression<Func<ScheduledService, bool>> Predicate()
        {
            // The date is read once per call and captured in the lambda. An expression built
            // before midnight therefore keeps comparing against the earlier day however late it is
            // evaluated.
            var today = DateTime.Today;
            // The cast is unchecked. An integer matching no enum member satisfies none of the
            // filter branches, so the predicate then lets no service through.
            var filter = (ServiceFilterType)_ServiceFilterType;

            // Incomplete services are split at today. A due date before today is past due, and a
            // due date of today or later is upcoming. PastDueAndUpcoming is their union, Completed
            // ignores the due date, and All skips the status test entirely.
            _Predicate = s => s.IsDeleted == _IsDeleted
                              && (_VehicleId == null || s.VehicleId == _VehicleId)
                              && (filter == ServiceFilterType.All
                                  || (filter == ServiceFilterType.Completed && s.IsCompleted)
                                  || (filter == ServiceFilterType.PastDue && !s.IsCompleted && s.ServiceDueDate < today)
                                  || (filter == ServiceFilterType.Upcoming && !s.IsCompleted && s.ServiceDueDate >= today)
                                  || (filter == ServiceFilterType.PastDueAndUpcoming && !s.IsCompleted));
            return _Predicate;
        }
    }
}
