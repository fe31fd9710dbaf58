/*
 * Contract for a view model that carries a settable VehicleItem.
 */
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface ISelectableVehicleViewModel
    {
        VehicleItem Vehicle { get; set; }
    }
}
