using System;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;

namespace Jalvelix.Specification.Business
{
    /// <summary>
    /// The specifications of trips that MileageService reads by.
    /// </summary>
    public static class MileageSpecifications
    {
        /// <summary>
        /// The vehicle's trips of the year.
        /// </summary>
        public static ISpecification<Mileage> MileageByYear(int year, Guid vehicleId, bool isDeleted)
        {
            return new DirectSpecification<Mileage>(m => m.VehicleId == vehicleId && m.CreatedDate.Year == year && m.IsDeleted == isDeleted);
        }

        /// <summary>
        /// The trip with the id, to read only.
        /// </summary>
        public static ISpecification<Mileage> MileageByIdNoTrack(Guid id)
        {
            return new DirectSpecification<Mileage>(m => m.Id == id);
        }

        /// <summary>
        /// The trip with the id, to change.
        /// </summary>
        public static ISpecification<Mileage> MileageByIdTrack(Guid id)
        {
            return new DirectSpecification<Mileage>(m => m.Id == id);
        }
    }
}
