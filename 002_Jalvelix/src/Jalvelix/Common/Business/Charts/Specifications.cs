/*
 * Builds the filter that picks Expense rows for a chart: those created in the given year, narrowed
 * to one vehicle when a vehicle id is given.
 */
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
            _Year = year;
            _VehicleId = vehicleId;
            // The year comes from CreatedDate. A null vehicle id makes the vehicle test pass for
            // every row, so with a year and no id, every expense created that year matches.
            _Predicate = e => e.CreatedDate.Year == _Year && (_VehicleId == null || e.VehicleId == _VehicleId);
        }

        /// <summary>
        /// The expenses of the year, of the vehicle where one is given.
        /// </summary>
        public override Expression<Func<Expense, bool>> Predicate()
        {
            return _Predicate;
        }
    }
}
