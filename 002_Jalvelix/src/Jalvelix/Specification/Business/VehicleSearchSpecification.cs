using System;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification.Business
{
    public class VehicleSearchSpecification : Specification<Vehicle>
    {
        private bool _IsDeleted;
        private string _Filter;
        private Expression<Func<Vehicle, bool>> _Predicate;

        public VehicleSearchSpecification(string filter, bool isDeleted = false) : base()
        {

        }
    }
}
