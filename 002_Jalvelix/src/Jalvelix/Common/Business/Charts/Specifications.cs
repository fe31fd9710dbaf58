using System;
using System.Linq.Expressions;
using Jalvelix.EF.Models;
using Jalvelix.Specification;

namespace Jalvelix.Business
{
    public class ExpenseYearSpecification : Specification<Expense>
    {
        private int _Year;
        private Guid? _VehicleId;
        private Expression<Func<Expense, bool>> _Predicate;

        public ExpenseYearSpecification(int year, Guid? vehicleId)
        {
        }
    }
}
