using Jalvelix.Models;
using Jalvelix.ViewModels.Base;

namespace Jalvelix.IContracts
{
    public interface ISelectableVehicleViewModel
    {
        VehicleItem Vehicle { get; set; }
    }
}
