/*
 * Declares the vehicle operations offered to the rest of the app, with the same set of operations
 * as IVehicleRepository but with its own signatures. Several write members here return Task<int>
 * where the repository returns a plain Task, and media is added as MediaItem values together with
 * a VehicleItem instead of as a list of Media entities. The read overloads, specification filters
 * and deleted-flag defaults match the repository's.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.Models;

namespace Jalvelix.IContracts;

public interface IVehicleService
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> AddVehicleAsync(Vehicle vehicle);

    /// <summary>
    /// Named UpdateVehicleAsync here, where the repository uses UpdateVehicle, and it returns an
    /// int instead of nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> UpdateVehicleAsync(Vehicle vehicle);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<Vehicle>> GetVehiclesAsync(bool isDeleted = false);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<VehicleImage>> GetVehicleImagesAsync(Guid vehicleId, bool isDeleted = false);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<Vehicle> GetVehicleByIdAsync(Guid id);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> DeleteVehicleAsync(Vehicle vehicle);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> DeleteAllVehiclesAsync();

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> PurgeVehicleAsync(Guid id);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<RelatedRecord>> GetVehicleRelatedRecordsAsync(Guid id);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> AddVehicleImageAsync(VehicleImage vehicleImage);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> DeleteVehicleImageAsync(Guid id);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task UpdateVehicleImageAsync(VehicleImage vehiclImage);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task SetPrimaryVehicleAsync(Guid id);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<Vehicle>> GetVehiclesAsync(ISpecification<Vehicle> specification);

    /// <summary>
    /// Takes MediaItem values and the owning VehicleItem, unlike the repository counterpart, which
    /// takes a List&lt;Media&gt;.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> AddVehicleMediaAsync(IEnumerable<MediaItem> media, VehicleItem vehicle);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<int>> GetMediaYearsAsync(Guid vehicleId, MediaFileType mediaType);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<Media>> GetVehicleMediaAsync(ISpecification<Media> specification);

    /// <summary>
    /// Takes the vehicle id and the id of the photo to use as its cover; the repository counterpart
    /// lacks the Async suffix and returns no int.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> UpdateVehicleCoverPhotoAsync(Guid vehicleId, Guid vehicleCoverPhotoId);
}
