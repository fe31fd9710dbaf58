using System;
using Jalvelix.EF.Models;
using System.Linq.Expressions;

namespace Jalvelix.Specification.Business
{
    /// <summary>
    /// The media of the type, of the vehicle where one is given, else of every vehicle.
    /// </summary>
    public class MediaByVehicleIdAndTypeSpecification : Specification<Media>
    {
        private int _MediaType;
        private Guid? _VehicleId;

        public MediaByVehicleIdAndTypeSpecification(int mediaType, Guid? vehicleId = null) : base()
        {
            _MediaType = mediaType;
            _VehicleId = vehicleId;
        }

        public override Expression<Func<Media, bool>> Predicate()
        {
            return m => m.MediaFileType == _MediaType && (_VehicleId == null || m.VehicleId == _VehicleId);
        }
    }
}
