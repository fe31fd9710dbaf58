using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// The pictures of a vehicle kept on the device.
    /// </summary>
    public class LocalMediaService
    {
        public async Task<List<VehicleImage>> Execute(VehicleItem vehicle)
        {
            return (await ServiceContainer.Resolve<IVehicleAgent>().GetVehicleImagesAsync(vehicle.Id)).ToList();
        }
    }
}
