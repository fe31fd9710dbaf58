/*
 * Builds a LINQ predicate over vehicles from a deleted flag and optional search text. The
 * constructor stores both, and Predicate turns them into an expression on each call.
 */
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
            _Filter = filter;
            _IsDeleted = isDeleted;
        }

        /// <summary>
        /// The vehicles whose name, make, model or licence plate holds the filter.
        /// </summary>
        public override Expression<Func<Vehicle, bool>> Predicate()
        {
            // A vehicle matches when any one of Name, Make, Model or LicensePlate contains the
            // text. A null or empty filter keeps every vehicle whose IsDeleted equals the flag.
            // There is no vehicle-id criterion here.
            _Predicate = v => v.IsDeleted == _IsDeleted
                              && (string.IsNullOrEmpty(_Filter)
                                  || v.Name.Contains(_Filter) || v.Make.Contains(_Filter)
                                  || v.Model.Contains(_Filter) || v.LicensePlate.Contains(_Filter));
            return _Predicate;
        }
    }
}
