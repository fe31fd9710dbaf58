using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Helpers;
using Jalvelix.Models;

namespace Jalvelix.ViewModels
{
    public partial class AddMileagePageViewModel
    {
        /// <summary>
        /// The vehicles to log the trip for; a trip that is edited keeps its vehicle.
        /// </summary>
        public async Task GetVehicleList()
        {
            var vehicles = (await _VehicleAgent.GetVehiclesAsync()).Select(v => new VehicleItem(v)).ToList();

            VehicleBag = new ObservableRangeCollection<VehicleItem>(vehicles);
            // Null when no vehicle matches the trip's VehicleId, as for a new trip, so the user
            // must pick one before saving.
            Vehicle = vehicles.FirstOrDefault(v => v.Id == _MileageItem.VehicleId);
        }
    }
}
