/*
 * Extends ICloudKitSync with VehicleInsuranceItem as the model type and VehicleInsurance as the
 * entity type, adding single and batch saves, record reads, purging by id, searches and
 * transmission tracking. GetForTransmission returns the List<VehicleInsurance> type that
 * UpdateTransmittedStatus accepts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IVehicleInsuranceCloudKit : ICloudKitSync<VehicleInsuranceItem, VehicleInsurance>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveVehicleInsurance(VehicleInsuranceItem insurance);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task SaveVehicleInsurances(List<VehicleInsuranceItem> insurances);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<VehicleInsurance>> GetVehicleInsuranceRecords();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task PurgeRecord(Guid id);

        Task<List<VehicleInsurance>> GetForTransmission();

        Task UpdateTransmittedStatus(List<VehicleInsurance> insurances);

        Task<List<VehicleInsurance>> GetData(VehicleInsuranceSearchParameters searchParameters);
    }
}
