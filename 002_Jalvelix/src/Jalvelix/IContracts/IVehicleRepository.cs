/*
 * Declares the data-access contract for vehicles, their images and their media, working on stored
 * types such as Vehicle, VehicleImage and Media. Reads filter either by a deleted flag or by an
 * ISpecification, and several removals return an int. IVehicleService declares a matching set of
 * operations with some different return types and parameters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.Models;

namespace Jalvelix.IContracts;

public interface IVehicleRepository
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<Vehicle> GetVehicleByIdAsync(Guid id);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<Vehicle>> GetVehiclesAsync(bool isDeleted = false);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<VehicleImage>> GetVehicleImagesAsync(Guid vehicleId, bool isDeleted = false);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task AddVehicleAsync(Vehicle vehicle);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task UpdateVehicle(Vehicle vehicle);

    /// <summary>
    /// Takes the whole entity, while PurgeVehicleAsync takes only an id; both return an int.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> DeleteVehicleAsync(Vehicle vehicle);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> DeleteAllVehiclesAsync();

    /// <summary>
    /// Receives Vehicle entities in a list but returns VehicleItem objects, so this member hands
    /// back a different model type than it takes in.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<List<VehicleItem>> AddOrUpdateVehicleAsync(List<Vehicle> vehicles);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> PurgeVehicleAsync(Guid id);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<RelatedRecord>> GetVehicleRelatedRecordsAsync(Guid id);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task AddVehicleImageAsync(VehicleImage vehicleImage);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<int> DeleteVehicleImageAsync(Guid id);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task UpdateVehicleImage(VehicleImage vehiclImage);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task SetPrimaryVehicleAsync(Guid id);

    /// <summary>
    /// Overload of GetVehiclesAsync that filters through an ISpecification instead of the deleted
    /// flag.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<Vehicle>> GetVehiclesAsync(ISpecification<Vehicle> specification);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task AddVehicleMediaAsync(List<Media> media);

    /// <summary>
    /// Returns years as plain ints for one vehicle and one MediaFileType.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<int>> GetMediaYearsAsync(Guid vehicleId, MediaFileType mediaType);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<IEnumerable<Media>> GetVehicleMediaAsync(ISpecification<Media> specification);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task UpdateVehicleCoverPhoto(Guid vehicleId, Guid vehicleCoverPhotoId);
}
