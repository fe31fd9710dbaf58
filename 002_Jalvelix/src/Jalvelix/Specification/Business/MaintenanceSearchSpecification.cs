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

        }
    }
}
