/*
 * Extends ICloudKitSync with VehicleItem as the model type and Vehicle as the entity type, adding
 * single and batch saves, existence checks, reads, adds, deletes and updates of VehicleItem
 * records, purging by id, searches and transmission tracking. GetForTransmission returns the
 * List<Vehicle> type that UpdateTransmittedStatus takes.
 */
using Jalvelix.Enums;
using Jalvelix.Models;
using System;
using System.Collections.Generic;
using Jalvelix.EF.Models;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Jalvelix.IContracts
{
    public interface IVehicleCloudKit : ICloudKitSync<VehicleItem, Vehicle>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveVehicle(VehicleItem vehicle);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveVehicles(List<VehicleItem> vehicles);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<Vehicle>> GetVehicleRecords();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task PurgeRecord(Guid id);
        /// <summary>
        /// Overloaded: one check takes a whole VehicleItem, the other only its Guid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<bool> DoesRecordExist(VehicleItem item);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<bool> DoesRecordExist(Guid id);

        Task<List<VehicleItem>> ReadVehiclesOnlyAsync();

        Task<VehicleItem> ReadVehicleAsync(Guid id);

        Task<bool> AddVehicleAsync(VehicleItem item);

        Task<bool> DeleteVehicleAsync(Guid id);

        /// <summary>
        /// Returns a Jalvelix.iOS.Enums.Error value, written fully qualified, rather than the bool
        /// the add and delete calls return.
        /// </summary>
        Task<Jalvelix.iOS.Enums.Error> UpdateVehicleAsync(VehicleItem item);

        Task<Jalvelix.iOS.Enums.Error> UpdateVehiclesAsync(List<VehicleItem> bags);

        Task<List<VehicleItem>> ReadVehiclesAsync(Guid id);

        Task<List<Vehicle>> GetForTransmission();

        Task UpdateTransmittedStatus(List<Vehicle> vehicles);

        Task<List<Vehicle>> GetData(VehicleSearchParameters searchParameters);
    }
}
