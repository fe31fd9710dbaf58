/*
 * Reads and writes scheduled services and their calendar events (JalvelixEvent) through Entity
 * Framework Core. Two styles of write sit side by side. SaveNewScheduledService,
 * SaveJalvelixEvent, SaveScheduledService and DeleteScheduledService commit with SaveChangesAsync
 * at once. AddScheduledServiceAsync, UpdateScheduledService and the soft deletes only change
 * tracked state and leave the commit to the caller. Reads filter with expressions or
 * ISpecification predicates, sort by ServiceDueDate, and LastUpdatedDate is always written as UTC
 * text in the round-trip ("o") format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Jalvelix.EF.Models;
using Jalvelix.EF;
using System.Resources;
using Jalvelix.IContracts;
using System.Globalization;
using Jalvelix.Helpers;
using Jalvelix.Models;
using Jalvelix.Enums;
using Jalvelix.Specification.Business;

namespace Jalvelix.Repositories
{
    public class ServiceRepository : EntityRepositoryBase<ScheduledService, DatabaseContext>, IServiceRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ServiceRepository(DatabaseContext context) : base(context)
        {
        }

        /// <summary>
        /// The context, and the reads, under the names that this repository's first members use.
        /// </summary>
        DatabaseContext EntityDB => _Context;

        async Task<List<ScheduledService>> GetList<TKey>(Expression<Func<ScheduledService, bool>> predicate, Expression<Func<ScheduledService, TKey>> orderBy, IQueryable<ScheduledService> source = null)
        {
            // source lets a caller pass a query with Include already applied, and without one the
            // plain ScheduledServices set is used; predicate must not be null.
            return await (source ?? EntityDB.ScheduledServices).Where(predicate).OrderBy(orderBy).ToListAsync();
        }

        async Task<JalvelixEvent> GetSingleJalvelixEvent(Expression<Func<JalvelixEvent, bool>> predicate)
        {
            // When several events match, the one with the latest EventDate is returned, and null
            // when none match.
            return await EntityDB.JalvelixEvents.Where(predicate).OrderByDescending(e => e.EventDate).FirstOrDefaultAsync();
        }

        public async Task<Guid> SaveNewScheduledService(ScheduledService vehicle)
        {
            // The Id is always replaced with a fresh one, unlike AddScheduledServiceAsync, which
            // keeps a non-empty Id.
            vehicle.Id = Guid.NewGuid();
            vehicle.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            var query = await EntityDB.ScheduledServices.AddAsync(vehicle);
            await EntityDB.SaveChangesAsync();
            return query.Entity.Id;
        }

        public async Task<JalvelixEvent> SaveJalvelixEvent(JalvelixEvent jalvelixEvent)
        {
            JalvelixEvent returnedEv;
            // The upsert is keyed by EventSourceId, not Id, and where several events share that
            // source the one with the latest EventDate is updated.
            var ev = await GetJalvelixEventBySourceId(jalvelixEvent.EventSourceId);
            if (ev == null)
            {
                returnedEv = jalvelixEvent;
            }
            else
            {
                returnedEv = ev;
            }

            // When no event was found, returnedEv is the argument itself, so these copies leave it
            // unchanged apart from LastUpdatedDate.
            returnedEv.EventName = jalvelixEvent.EventName;
            returnedEv.EventType = jalvelixEvent.EventType;
            returnedEv.EventSourceId = jalvelixEvent.EventSourceId;
            returnedEv.EventDate = jalvelixEvent.EventDate;
            returnedEv.EventAlarmType = jalvelixEvent.EventAlarmType;
            returnedEv.EventDurationType = jalvelixEvent.EventDurationType;
            returnedEv.EventIdentifier = jalvelixEvent.EventIdentifier;
            returnedEv.LastUpdatedDate = DateTime.UtcNow.ToString("o");

            if (ev == null)
            {
                // A new event always gets a fresh Id, and the add uses the argument, which is the
                // same object as returnedEv here.
                returnedEv.Id = Guid.NewGuid();
                var exv = await EntityDB.JalvelixEvents.AddAsync(jalvelixEvent);
            }
            else
            {
                // For a stored event the caller's object is not attached, and the method returns
                // the stored entity with the copied fields.
                EntityDB.JalvelixEvents.Update(returnedEv);
            }
            await EntityDB.SaveChangesAsync();
            return returnedEv;
        }

        public async Task<ScheduledService> SaveScheduledService(ScheduledService vehicle)
        {
            // Update marks the entity modified, so all of its columns are written. EF Core throws
            // if a different instance with the same Id is already tracked, which
            // UpdateScheduledService checks for.
            var query = EntityDB.ScheduledServices.Update(vehicle);
            await EntityDB.SaveChangesAsync();
            return query.Entity;
        }

        public async Task<ScheduledService> GetSingleScheduledService(Guid id)
        {
            var list = await GetSingle(item => item.Id == id);
            return list;
        }

        public async Task<JalvelixEvent> GetJalvelixEventBySourceId(Guid sourceId)
        {
            var list = await GetSingleJalvelixEvent(item => item.EventSourceId == sourceId);
            return list;
        }

        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesByIsDoneOrIsDone(bool isDeleted)
        {
            // The argument is compared with IsCompleted, and rows with IsDeleted true are left out
            // whatever its value; a null source means the whole set.
            var list = await GetList(item => item.IsCompleted == isDeleted && item.IsDeleted != true, item => item.ServiceDueDate, null);
            return list;
        }

        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesBy(ISpecification<ScheduledService> specification)
        {
            // Vehicle and Shop are loaded together with each service.
            var list = await GetList(specification.Predicate(), x => x.ServiceDueDate, EntityDB.ScheduledServices.Include(x => x.Vehicle).Include(x => x.Shop));
            return list;
        }

        public async Task<int> DeleteScheduledService(ScheduledService vehicle)
        {
            // This is a hard delete, and the return is the number of rows SaveChangesAsync wrote.
            EntityDB.ScheduledServices.Remove(vehicle);
            return await EntityDB.SaveChangesAsync();
        }

        public async Task<int> DeleteJalvelixEvent(JalvelixEvent jalvelixEvent)
        {
            EntityDB.JalvelixEvents.Remove(jalvelixEvent);
            return await EntityDB.SaveChangesAsync();
        }

        public void UpdateScheduledService(ScheduledService vehicle)
        {
            vehicle.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            // Local searches only the entities already tracked by the context, without querying
            // the database.
            var tracked = EntityDB.ScheduledServices.Local.FirstOrDefault(s => s.Id == vehicle.Id);

            // There are three cases. An untracked entity is attached as modified. A different
            // tracked instance gets these values copied onto it, so two tracked entities never
            // share a key. The same instance needs nothing. Nothing is saved here.
            if (tracked == null)
                EntityDB.ScheduledServices.Update(vehicle);
            else if (!ReferenceEquals(tracked, vehicle))
                EntityDB.Entry(tracked).CurrentValues.SetValues(vehicle);
        }

        #region IServiceRepository

        public async Task<ScheduledService> GetScheduledServiceByIdAsync(Guid id)
        {
            return await GetSingleScheduledService(id);
        }

        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(bool isDeleted = false)
        {
            // Goes through the specification path, so Vehicle and Shop are included here as well.
            return await GetScheduledServicesBy(new ScheduledServiceSearchSpecification(null, (int)ServiceFilterType.All, isDeleted));
        }

        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesAsync(ISpecification<ScheduledService> specification)
        {
            return await GetScheduledServicesBy(specification);
        }

        /// <summary>
        /// Adds the scheduled service; the unit of work saves it.
        /// </summary>
        public async Task AddScheduledServiceAsync(ScheduledService scheduledService)
        {
            // A caller-chosen Id is kept, and only an empty Id is replaced.
            if (scheduledService.Id == Guid.Empty)
                scheduledService.Id = Guid.NewGuid();

            scheduledService.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            await EntityDB.ScheduledServices.AddAsync(scheduledService);
        }

        /// <summary>
        /// Marks the scheduled service deleted; the unit of work saves it.
        /// </summary>
        public async Task<int> DeleteScheduledServiceAsync(ScheduledService vehicle)
        {
            // Returns 0 when no row has the Id, otherwise sets the flag and returns 1 without
            // saving.
            var stored = await GetSingleScheduledService(vehicle.Id);
            if (stored == null)
                return 0;

            stored.IsDeleted = true;
            return 1;
        }

        public async Task<int> DeleteAllScheduledServicesAsync()
        {
            // Rows already flagged are skipped, so with five rows of which two are flagged the
            // result is 3; nothing is saved here.
            var services = await EntityDB.ScheduledServices.Where(s => !s.IsDeleted).ToListAsync();
            foreach (var service in services)
                service.IsDeleted = true;

            return services.Count;
        }

        /// <summary>
        /// Adds the scheduled services that are new and updates the others, by Id (as iCloud hands them over).
        /// </summary>
        public async Task<List<ScheduledServiceItem>> AddOrUpdateScheduledServiceAsync(List<ScheduledService> scheduledServices)
        {
            foreach (var scheduledService in scheduledServices)
            {
                // Each item costs one existence query against the database, so items added earlier
                // in this loop and not yet saved are not seen by it.
                if (await EntityDB.ScheduledServices.AnyAsync(s => s.Id == scheduledService.Id))
                    UpdateScheduledService(scheduledService);
                else
                    await AddScheduledServiceAsync(scheduledService);
            }

            // A single commit covers the whole batch, so every add and update is written in one
            // SaveChanges call.
            await EntityDB.SaveChangesAsync();

            // Builds one item per input, in input order, from the entities as they stand after the
            // save.
            return scheduledServices.Select(s => new ScheduledServiceItem(s)).ToList();
        }

        /// <summary>
        /// Removes the scheduled service for good.
        /// </summary>
        public async Task<int> PurgeScheduledServiceAsync(Guid id)
        {
            var stored = await GetSingleScheduledService(id);
            // Returns 0 when no row has the Id, otherwise the row count from the hard delete.
            return stored == null ? 0 : await DeleteScheduledService(stored);
        }

        /// <summary>
        /// The calendar event of the scheduled service (its source).
        /// </summary>
        public async Task<JalvelixEvent> GetJalvelixEventAsync(Guid sourceId)
        {
            return await GetJalvelixEventBySourceId(sourceId);
        }

        public async Task AddJalvelixEventAsync(JalvelixEvent jalvelixEvent)
        {
            await SaveJalvelixEvent(jalvelixEvent);
        }

        /// <summary>
        /// How many scheduled services are past their date and not completed.
        /// </summary>
        public async Task<int> GetPastDueCountAsync(bool isDeleted = false)
        {
            // The count is computed in the database from the specification's predicate, without
            // loading any rows.
            return await EntityDB.ScheduledServices.CountAsync(new ScheduledServiceSearchSpecification(null, (int)ServiceFilterType.PastDue, isDeleted).Predicate());
        }

        #endregion
    }
}
