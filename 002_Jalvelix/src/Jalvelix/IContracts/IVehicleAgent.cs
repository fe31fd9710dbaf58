using Jalvelix.Enums;
using Jalvelix.Models;
using System;
using System.Collections.Generic;
using Jalvelix.EF.Models;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Jalvelix.IContracts
{
    public interface IVehicleCloudKit
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveVehicle(VehicleItem vehicle);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveVehicles(List<VehicleItem> vehicles);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<Vehicle>> GetVehicleRecords();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task PurgeRecord(Guid id);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<bool> DoesRecordExist(VehicleItem item);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<bool> DoesRecordExist(Guid id);
    }
}
