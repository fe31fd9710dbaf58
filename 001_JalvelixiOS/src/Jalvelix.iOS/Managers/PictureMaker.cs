using System;
using System.Threading.Tasks;
using UIKit;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.ViewModels;

namespace Jalvelix.Managers
{
    /// <summary>
    /// The button whose menu shows a vehicle's actions, and the adding of a vehicle's pictures.
    /// </summary>
    public static class PictureMaker
    {
        public static UIButton AddButton { get; set; } = new UIButton();

        /// <summary>
        /// Adds pictures from the photo library to the vehicle whose id is searched for.
        /// </summary>
        public static async Task GeneratePicture(string __SearchString, string __Name, string __Notes, bool __MultiTake)
        {
            var vehicleAgent = ServiceContainer.Resolve<IVehicleAgent>();
            var vehicle = new VehicleItem(await vehicleAgent.GetVehicleByIdAsync(Guid.Parse(__SearchString)));

            await new VehiclePhotosPageViewModel(vehicleAgent, ServiceContainer.Resolve<IMediaAgent>(), vehicle, App.GetVehiclePage().Navigation).AddPhotosAsync();
        }
    }
}
