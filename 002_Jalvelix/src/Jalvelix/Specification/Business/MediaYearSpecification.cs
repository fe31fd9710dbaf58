/*
 * Builds a LINQ predicate selecting one vehicle's media of a given file type taken in a given
 * year. The constructor stores all three values, and each one is required.
 */
using System;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification.Business
{
    public class MediaYearSpecification : Specification<Media>
    {
        private int _Year;
        private int _MediaType;
        private Guid _VehicleId;
        private Expression<Func<Media, bool>> _Predicate;

        public MediaYearSpecification(int year, int mediaType, Guid vehicleId) : base()
        {
            _Year = year;
            _MediaType = mediaType;
            _VehicleId = vehicleId;
        }

        /// <summary>
        /// The vehicle's media of the type taken in the year.
        /// </summary>
        public override Expression<Func<Media, bool>> Predicate()
        {
            // All three conditions must hold. Only the year part of DateTaken is compared, so any
            // month or day inside that year matches. Unlike the search specifications, there is no
            // deleted-flag test and no way to skip the vehicle test.
            _Predicate = m => m.VehicleId == _VehicleId && m.MediaFileType == _MediaType && m.DateTaken.Year == _Year;
            return _Predicate;
        }
    }
}
