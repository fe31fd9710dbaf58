/*
 * Reads and writes vehicles, their images and their media through the DatabaseContext held by the
 * base repository. Queries return materialized lists, with vehicles ordered by Name and media by
 * Sequence. DeleteAllVehiclesAsync, AddOrUpdateVehicleAsync and DeleteVehicleImageAsync call
 * SaveChangesAsync themselves. The add, update, primary and cover-photo methods only change
 * tracked entities, so a later SaveChangesAsync on the same context must follow before those
 * changes persist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Microsoft.EntityFrameworkCore;

namespace Jalvelix.Repositories
{
    public class VehicleRepository : EntityRepositoryBase<Vehicle, DatabaseContext>, IVehicleRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VehicleRepository(DatabaseContext context) : base(context)
        {
        }

        #region Vehicles

        public async Task<Vehicle> GetVehicleByIdAsync(Guid id)
        {
            return await _Context.Vehicles.FirstOrDefaultAsync(v => v.Id == id);
        }

        public async Task<IEnumerable<Vehicle>> GetVehiclesAsync(bool isDeleted = false)
        {
            // With the default false only active vehicles come back; true returns only
            // soft-deleted ones, never both.
            return await _Context.Vehicles.Where(v => v.IsDeleted == isDeleted).OrderBy(v => v.Name).ToListAsync();
        }

        public async Task<IEnumerable<Vehicle>> GetVehiclesAsync(ISpecification<Vehicle> specification)
        {
            return await _Context.Vehicles.Where(specification.Predicate()).OrderBy(v => v.Name).ToListAsync();
        }

        public async Task AddVehicleAsync(Vehicle vehicle)
        {
            // A caller-supplied Id is kept; only Guid.Empty gets a new one.
            if (vehicle.Id == Guid.Empty)
                vehicle.Id = Guid.NewGuid();

            // Stored as text in the round-trip "o" format, in UTC.
            vehicle.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            await _Context.Vehicles.AddAsync(vehicle);
        }

        public Task UpdateVehicle(Vehicle vehicle)
        {
            vehicle.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            // Local holds only entities this context already tracks; no query is sent.
            var tracked = _Context.Vehicles.Local.FirstOrDefault(v => v.Id == vehicle.Id);

            // EF will not track two instances with the same key, so a detached copy of a tracked
            // vehicle has its values copied onto the tracked one; the same instance needs nothing
            // more.
            if (tracked == null)
                _Context.Vehicles.Update(vehicle);
            else if (!ReferenceEquals(tracked, vehicle))
                _Context.Entry(tracked).CurrentValues.SetValues(vehicle);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Marks the vehicle deleted: it leaves the garage, its records stay until it is purged.
        /// </summary>
        public async Task<int> DeleteVehicleAsync(Vehicle vehicle)
        {
            return await DeleteSoft(vehicle.Id);
        }

        public async Task<int> DeleteAllVehiclesAsync()
        {
            // Only vehicles not yet deleted are loaded and flagged, so the count is zero when none
            // are active.
            foreach (var vehicle in await _Context.Vehicles.Where(v => !v.IsDeleted).ToListAsync())
                vehicle.IsDeleted = true;

            // Saves every pending change in the context, not only these flags.
            return await _Context.SaveChangesAsync();
        }

        public async Task<int> PurgeVehicleAsync(Guid id)
        {
            var vehicle = await GetVehicleByIdAsync(id);
            // An unknown id returns 0 without the base delete; deleted vehicles are still found,
            // since the lookup ignores IsDeleted.
            if (vehicle == null)
                return 0;

            return await DeleteAsync(vehicle);
        }

        /// <summary>
        /// Adds the vehicles that are new and updates the others, by Id (as iCloud hands them over).
        /// </summary>
        public async Task<List<VehicleItem>> AddOrUpdateVehicleAsync(List<Vehicle> vehicles)
        {
            foreach (var vehicle in vehicles)
            {
                // AnyAsync asks the database, not the tracker, and nothing is saved until the loop
                // ends, so an Id repeated within the list reads as absent each time.
                if (await _Context.Vehicles.AnyAsync(v => v.Id == vehicle.Id))
                    await UpdateVehicle(vehicle);
                else
                    await AddVehicleAsync(vehicle);
            }

            await _Context.SaveChangesAsync();

            // Built from the passed-in instances, which now carry any new Ids and LastUpdatedDate
            // values.
            return vehicles.Select(v => new VehicleItem(v)).ToList();
        }

        public async Task SetPrimaryVehicleAsync(Guid id)
        {
            // Every vehicle, deleted or not, is loaded; the match gets true and all others false,
            // so an unknown id clears the flag everywhere. Nothing is saved.
            foreach (var vehicle in await _Context.Vehicles.ToListAsync())
                vehicle.IsPrimaryVehicle = vehicle.Id == id;
        }

        /// <summary>
        /// How many records of each kind belong to the vehicle.
        /// </summary>
        public async Task<IEnumerable<RelatedRecord>> GetVehicleRelatedRecordsAsync(Guid id)
        {
            // The counts run one after another, as a DbContext runs one query at a time; media
            // count whatever their deletion flag. Names are the DbSet property names, such as
            // "Expenses".
            return new List<RelatedRecord>
            {
                new RelatedRecord { Name = nameof(DatabaseContext.Expenses), Count = await _Context.Expenses.CountAsync(e => e.VehicleId == id && !e.IsDeleted) },
                new RelatedRecord { Name = nameof(DatabaseContext.Maintenances), Count = await _Context.Maintenances.CountAsync(m => m.VehicleId == id && !m.IsDeleted) },
                new RelatedRecord { Name = nameof(DatabaseContext.ScheduledServices), Count = await _Context.ScheduledServices.CountAsync(s => s.VehicleId == id && !s.IsDeleted) },
                new RelatedRecord { Name = nameof(DatabaseContext.Mileages), Count = await _Context.Mileages.CountAsync(m => m.VehicleId == id && !m.IsDeleted) },
                new RelatedRecord { Name = nameof(DatabaseContext.VehicleInsurances), Count = await _Context.VehicleInsurances.CountAsync(i => i.VehicleId == id && !i.IsDeleted) },
                new RelatedRecord { Name = nameof(DatabaseContext.Medias), Count = await _Context.Medias.CountAsync(m => m.VehicleId == id) },
            };
        }

        public async Task UpdateVehicleCoverPhoto(Guid vehicleId, Guid vehicleCoverPhotoId)
        {
            var vehicle = await GetVehicleByIdAsync(vehicleId);
            // An unknown vehicle id is ignored; the change is only tracked.
            if (vehicle != null)
                vehicle.CoverPhotoId = vehicleCoverPhotoId;
        }

        #endregion

        #region Vehicle images

        public async Task<IEnumerable<VehicleImage>> GetVehicleImagesAsync(Guid vehicleId, bool isDeleted = false)
        {
            return await _Context.VehicleImages.Where(i => i.VehicleId == vehicleId && i.IsDeleted == isDeleted).ToListAsync();
        }

        public async Task AddVehicleImageAsync(VehicleImage vehicleImage)
        {
            // Same Id rule as vehicles, but no LastUpdatedDate is stamped.
            if (vehicleImage.Id == Guid.Empty)
                vehicleImage.Id = Guid.NewGuid();

            await _Context.VehicleImages.AddAsync(vehicleImage);
        }

        public async Task<int> DeleteVehicleImageAsync(Guid id)
        {
            var vehicleImage = await _Context.VehicleImages.FirstOrDefaultAsync(i => i.Id == id);
            if (vehicleImage == null)
                return 0;

            vehicleImage.IsDeleted = true;
            return await _Context.SaveChangesAsync();
        }

        public Task UpdateVehicleImage(VehicleImage vehiclImage)
        {
            // Update marks every property modified, so the whole row is written on the next save.
            _Context.VehicleImages.Update(vehiclImage);
            return Task.CompletedTask;
        }

        #endregion

        #region Vehicle media

        public async Task AddVehicleMediaAsync(List<Media> media)
        {
            // The list is only tracked as added; nothing is saved here.
            await _Context.Medias.AddRangeAsync(media);
        }

        public async Task<IEnumerable<int>> GetMediaYearsAsync(Guid vehicleId, MediaFileType mediaType)
        {
            // MediaFileType is stored as int, hence the cast; the result holds each distinct
            // DateTaken year, newest first.
            return await _Context.Medias
                .Where(m => m.VehicleId == vehicleId && m.MediaFileType == (int)mediaType)
                .Select(m => m.DateTaken.Year)
                .Distinct()
                .OrderByDescending(y => y)
                .ToListAsync();
        }

        public async Task<IEnumerable<Media>> GetVehicleMediaAsync(ISpecification<Media> specification)
        {
            return await _Context.Medias.Where(specification.Predicate()).OrderBy(m => m.Sequence).ToListAsync();
        }

        #endregion
    }
}
