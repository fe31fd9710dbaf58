/*
 * Builds a LINQ predicate over expenses from three criteria: a deleted flag, an optional vehicle
 * id and optional description text. The constructor only stores the criteria. Predicate turns them
 * into an expression each time it is called, for use wherever an ISpecification<Expense> is
 * accepted.
 */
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
            _VehicleId = veheicleId;
            _Filter = filter;
            _IsDeleted = isDeleted;
        }

        /// <summary>
        /// The expenses of the vehicle (of every vehicle when none is given) whose description holds the filter.
        /// </summary>
        public override Expression<Func<Expense, bool>> Predicate()
        {
            // A null vehicle id drops the vehicle test, and a null or empty filter drops the text
            // test. For example, a null vehicle with filter "oil" keeps the expenses of all
            // vehicles whose description contains "oil" and whose IsDeleted equals the flag.
            _Predicate = e => e.IsDeleted == _IsDeleted
                              && (_VehicleId == null || e.VehicleId == _VehicleId)
                              && (string.IsNullOrEmpty(_Filter) || e.Description.Contains(_Filter));
            return _Predicate;
        }
    }
}
