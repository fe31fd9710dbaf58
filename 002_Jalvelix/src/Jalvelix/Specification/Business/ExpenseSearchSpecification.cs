using System;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification.Business
{
    public class ExpenseSearchSpecification : Specification<Expense>
    {
        private Guid? _VehicleId;
        private bool _IsDeleted;
        private string _Filter;
        private Expression<Func<Expense, bool>> _Predicate;


        public ExpenseSearchSpecification(Guid? veheicleId, string filter, bool isDeleted = false) :base()
        {
           
        }
    }
}
