using System;
using Jalvelix.EF.Models;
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

        }
    }
}
