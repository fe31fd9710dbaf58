/*
 * Stores and reads vehicle maintenance records through the EF Core context it shares with its base
 * class. Reads go through List, which applies a predicate to a query whose Include calls the
 * caller has already chosen, or through Retrieve, which loads one record with its expense,
 * vehicle, shop and supporting documents. Some writes only change tracked entities and leave
 * saving to the caller. DeleteMaintenanceExpenseAsync, UpdateMaintenanceAsync and
 * AddOrUpdateMaintenanceAsync call SaveChangesAsync themselves. Records are marked deleted through
 * IsDeleted, which the list methods filter on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Xamarin.Forms;

namespace Jalvelix.Repositories
{
    public class MaintenanceRepository : EntityRepositoryBase<Maintenance, DatabaseContext>, IMaintenanceRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MaintenanceRepository(DatabaseContext context) : base(context)
        {
        }

        /// <summary>
        /// The context, and the reads and the insert, under the names that this repository's first members use.
        /// </summary>
        DatabaseContext Context => _Context;

        /// <summary>
        /// Only queues the entity; the Id and timestamp are expected to be set already, as
        /// AddMaintenanceAsync does.
        /// </summary>
        async Task Insert(Maintenance maintenance) => await _Context.Maintenances.AddAsync(maintenance);

        /// <summary>
        /// The Include chain loads the four navigations with the record in one query; an unknown id
        /// yields null.
        /// </summary>
        async Task<Maintenance> Retrieve(Guid id) => await _Context.Maintenances.Include(m => m.Expense).Include(m => m.Vehicle).Include(m => m.Shop)
                                                                          .Include(m => m.SuppotingDocuments).FirstOrDefaultAsync(m => m.Id == id);

        /// <summary>
        /// The predicate is appended to whatever query is passed in, so that query's Include calls
        /// decide which navigations come back.
        /// </summary>
        async Task<List<Maintenance>> List(Expression<Func<Maintenance, bool>> predicate, IQueryable<Maintenance> query) => await query.Where(predicate).ToListAsync();

        public async Task InsertMaintenanceAsync(Maintenance maintenance)
        {
            await Insert(maintenance);
        }

        public async Task<IEnumerable<Maintenance>> ListMaintenancesByVehicleAsync(Guid vehicleId)
        {
            // Filters through the Vehicle navigation rather than the VehicleId column and keeps
            // only records not deleted.
            List<Maintenance> result = await List(m => ((m.Vehicle.Id == vehicleId) && (!m.IsDeleted)), Context.Maintenances.Include(nameof(Maintenance.Shop)).Include(nameof(Maintenance.Expense)));
            // Sorts newest ServiceDate first, then groups by Name and keeps each group's first
            // entry, so only the latest record for each name survives; e.g. two oil changes leave
            // just the later one. Groups follow the order in which their names first appear in the
            // sorted list.
            IEnumerable<Maintenance> filteredSortedResult=from m in result
                                                  orderby m.ServiceDate descending
                                                   group m by  m.Name  into gm
                                                   select gm.First();

            return filteredSortedResult;
        }

        public async Task<List<MaintenanceItem>> ListPagedMaintenancesByVehicleAsync(List<Maintenance> maintenances, Vehicle vehicle)
        {
            var items = new List<MaintenanceItem>();
            // Each maintenance triggers four separate queries, so a page of n records costs about
            // 4n round trips.
            foreach (Maintenance m in maintenances)
            {
                // query vehicles that have used this shop  - start
                List<Vehicle> Vehicles = await Context.Vehicles.Where(i => i.Id == m.VehicleId).ToListAsync();
                // query vehicles that have used this shop  - finish


                // query shops that have performed jobs for the vehicle  - start
                List<Shop> shops = await Context.Shops.Where(x => x.Id == m.ShopId).ToListAsync();
                // query shops that have performed jobs for the vehicle  - finish

                // query Expense  - start
                List<Expense> expenses = await Context.Expenses.Where(e => e.Id == m.ExpenseId).ToListAsync();

                List<Maintenance> Maintenance = await Context.Maintenances.Where(i => i.Id == m.Id ).ToListAsync();



                var item = new MaintenanceItem()
                {
                    Id=m.Id,
                    Maintenance=m,
                    VehicleName = $"{Vehicles.FirstOrDefault()?.Name}",
                    ShopName = $"{shops.FirstOrDefault()?.Name}",
                    Price=m.Amount,
                    CostText= m.Amount.ToString("N", CultureInfo.CurrentCulture),
                    Name=m.Name,
                    Vehicle=Vehicles.Select(v => new VehicleItem(v)).FirstOrDefault(),
                    Milage=m.OdometerReading.ToNullableDouble() ?? 0,
                    ServiceDate = m.ServiceDate,
                    Description = m.Description,
                    IsDeleted = m.IsDeleted,
                    
                };
                items.Add(item);
            }

            return items;
        }

        public async Task<Maintenance> RetrieveMaintenanceAsync(Guid id)
        {
            return await Retrieve(id);
        }
        
        public async Task<int> DeleteMaintenanceExpenseAsync(Guid id)
        {
            // Include loads the expense with the record so that it can be passed to Remove; an
            // unknown id returns 0 without saving. A record without an expense still reaches the
            // save, which also writes any other pending changes.
            Maintenance maintenance = await Context.Maintenances.Where (i=>i.Id == id).Include(i=>i.Expense).FirstOrDefaultAsync();
            if(maintenance!=null)
            {
                if (maintenance.Expense != null)
                    Context.Remove(maintenance.Expense);
                return await Context.SaveChangesAsync();
            }
            return 0;
        }
        
        public void UpdateMaintenance(Maintenance maintenance)
        {
            // Marks the maintenance and its reachable graph for update; nothing is written until a
            // save.
            Context.Maintenances.Update(maintenance);
        }

        public async Task<int> UpdateMaintenanceAsync(Maintenance maintenance)
        {
            Context.Attach(maintenance);
            
            var entry = Context.Update(maintenance); 
            // Clearing these flags keeps the save from rewriting which vehicle and shop the record
            // belongs to, whatever values the incoming object carries.
            entry.Property(e => e.VehicleId).IsModified = false;
            entry.Property(e => e.ShopId).IsModified = false;

            int result = await Context.SaveChangesAsync();
            
            return result;
        }
        public async Task<IEnumerable<Maintenance>> ListMaintenancesByVehicleIncludeAsync(Guid vehicleId, bool isDeleted)
        {
            // Unlike ListMaintenancesByVehicleAsync, keeps every record rather than one per name,
            // matches IsDeleted exactly and loads all four navigations.
            List<Maintenance> query = await List(i=> i.VehicleId == vehicleId && i.IsDeleted== isDeleted,Context.Maintenances.Include(nameof(Maintenance.SuppotingDocuments))
                .Include(nameof(Maintenance.Expense))
                .Include(nameof(Maintenance.Vehicle))
                .Include(nameof(Maintenance.Shop)));

            return query;
        }

        public async Task<IEnumerable<Maintenance>> ListMaintenancesByVehicleIncludeAsync(Guid vehicleId, bool isDeleted,DateTime filterDate)
        {
            // filterDate is inclusive: a record serviced at exactly that time is kept.
            List<Maintenance> query = await List(i => i.VehicleId == vehicleId && i.IsDeleted == isDeleted && i.ServiceDate <= filterDate, Context.Maintenances.Include(nameof(Maintenance.SuppotingDocuments))
                .Include(nameof(Maintenance.Expense))
                .Include(nameof(Maintenance.Vehicle))
                .Include(nameof(Maintenance.Shop)));


            return query;
        }

        public async Task<IEnumerable<Maintenance>> ListIncludeAsync(bool isDeleted)
        {
            List<Maintenance> maintenances = await List(i=>i.IsDeleted == isDeleted, Context.Maintenances.Include(nameof(Maintenance.SuppotingDocuments))
                .Include(nameof(Maintenance.Expense))
                .Include(nameof(Maintenance.Vehicle))
                .Include(nameof(Maintenance.Shop)));
            return maintenances;
        }
        public async Task<IEnumerable<Maintenance>> ListIncludeAsync(ISpecification<Maintenance> specification)
        {
            // Without a specification, only records not deleted are returned.
            if (specification == null)
            {
                return await ListIncludeAsync(false);
            }
            else
            {
                List<Maintenance> final=new List<Maintenance>();
                // Otherwise live and deleted records are both loaded, and the predicate runs in
                // memory, compiled anew for each record, so the specification alone decides about
                // IsDeleted.
                foreach (Maintenance maintenance in (await ListIncludeAsync(false)).Concat(await ListIncludeAsync(true)))
                {
                    if (specification.Predicate().Compile()(maintenance))
                    {
                        final.Add(maintenance);
                    }
                }
                return final;
            }
        }

        #region IMaintenanceRepository

        public async Task<Maintenance> GetMaintenanceByIdAsync(Guid id)
        {
            return await RetrieveMaintenanceAsync(id);
        }

        public async Task<IEnumerable<Maintenance>> GetMaintenancesAsync(Guid vehicleId, bool isDeleted = false)
        {
            return await ListMaintenancesByVehicleIncludeAsync(vehicleId, isDeleted);
        }

        public async Task<IEnumerable<Maintenance>> GetMaintenancesAsync(Guid vehicleId, DateTime filterDate, bool isDeleted = false)
        {
            return await ListMaintenancesByVehicleIncludeAsync(vehicleId, isDeleted, filterDate);
        }

        public async Task<IEnumerable<Maintenance>> GetMaintenancesAsync(bool isDeleted = false)
        {
            return await ListIncludeAsync(isDeleted);
        }

        public async Task<IEnumerable<Maintenance>> GetMaintenancesAsync(ISpecification<Maintenance> specification)
        {
            // Here the predicate becomes part of the database query instead of running in memory,
            // and the specification must not be null.
            return await List(specification.Predicate(), Context.Maintenances.Include(nameof(Maintenance.SuppotingDocuments))
                .Include(nameof(Maintenance.Expense))
                .Include(nameof(Maintenance.Vehicle))
                .Include(nameof(Maintenance.Shop)));
        }

        /// <summary>
        /// Adds the maintenance, with its expense where it has one; the unit of work saves it.
        /// </summary>
        public async Task AddMaintenanceAsync(Maintenance maintenance)
        {
            // Only an empty Id is replaced, so a record that arrives with an Id keeps it.
            if (maintenance.Id == Guid.Empty)
                maintenance.Id = Guid.NewGuid();

            // Stamped as a round-trip ("o") UTC string.
            maintenance.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            await InsertMaintenanceAsync(maintenance);
        }

        /// <summary>
        /// Marks the maintenance deleted: the lists leave it out.
        /// </summary>
        public async Task<int> DeleteMaintenanceAsync(Maintenance maintenance)
        {
            return await DeleteSoft(maintenance.Id);
        }

        public async Task<int> DeleteAllMaintenancesAsync()
        {
            // Flags each live record without saving, so the count returned is the number flagged,
            // and a later save must persist it.
            var maintenances = await Context.Maintenances.Where(m => !m.IsDeleted).ToListAsync();
            foreach (var maintenance in maintenances)
                maintenance.IsDeleted = true;

            return maintenances.Count;
        }

        /// <summary>
        /// Adds the maintenances that are new and updates the others, by Id (as iCloud hands them over).
        /// </summary>
        public async Task<List<MaintenanceItem>> AddOrUpdateMaintenanceAsync(List<Maintenance> maintenances)
        {
            foreach (var maintenance in maintenances)
            {
                // Existing ids go to Update, which marks every property as modified; new ones go
                // through AddMaintenanceAsync to get an Id and timestamp, and the single save
                // below writes them all.
                if (await Context.Maintenances.AnyAsync(m => m.Id == maintenance.Id))
                    Context.Maintenances.Update(maintenance);
                else
                    await AddMaintenanceAsync(maintenance);
            }

            await Context.SaveChangesAsync();

            // The items are built from the input objects, not reread after the save.
            return maintenances.Select(m => new MaintenanceItem(m)).ToList();
        }

        /// <summary>
        /// Removes the maintenance for good, with its expense.
        /// </summary>
        public async Task<int> PurgeMaintenanceAsync(Guid id)
        {
            return await DeleteMaintenanceExpenseAsync(id);
        }

        /// <summary>
        /// One maintenance of each year that the vehicle has maintenances in, the latest year first.
        /// </summary>
        public async Task<IEnumerable<Maintenance>> GetMaintenanceYearsAsync(Guid vehicleId)
        {
            // Draws only on records not deleted; grouping by ServiceDate.Year and taking each
            // group's first gives one record per year, e.g. records spread over two years give two
            // results, the later year first.
            return (await ListMaintenancesByVehicleIncludeAsync(vehicleId, false))
                .GroupBy(m => m.ServiceDate.Year).OrderByDescending(g => g.Key).Select(g => g.First()).ToList();
        }

        #endregion
    }
}
