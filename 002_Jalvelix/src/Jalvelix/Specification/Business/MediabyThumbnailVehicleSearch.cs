using System;
using Jalvelix.EF.Models;
using System.Linq.Expressions;

namespace Jalvelix.Specification.Business
{
    /// <summary>
    /// The vehicle's media of the type that is pinned as its thumbnail.
    /// </summary>
    public class MediabyThumbnailVehicleSearch : Specification<Media>
    {
        private Guid _VehicleId;
        private int _MediaType;

        public MediabyThumbnailVehicleSearch(Guid vehicleId, int mediaType) : base()
        {
            _VehicleId = vehicleId;
            _MediaType = mediaType;
        }

        public override Expression<Func<Media, bool>> Predicate()
        {
            return m => m.VehicleId == _VehicleId && m.MediaFileType == _MediaType && m.IsPinned;
        }
    }
}
