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

        }
    }
}
