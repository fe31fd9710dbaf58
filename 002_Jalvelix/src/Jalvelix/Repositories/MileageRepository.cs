/*
 * Reads and writes the Mileage rows of DatabaseContext and builds the route list of a vehicle.
 * GetByVehicleId merges the vehicle's non-deleted mileages with its fuel expenses and zero-amount
 * expenses, sorts them newest first and turns each adjacent pair into a MileageItem holding the
 * difference of their values. The Get overloads filter Entities and return materialized lists, and
 * the methods in the Trips region delegate to them. AddMileageAsync, UpdateMileage, UpdateAsync
 * and DeleteMileageAsync only change tracked state, so their changes reach the database at the
 * next SaveChangesAsync on the shared context, which Add, DeleteAllMileagesAsync and
 * AddOrUpdateMileageAsync call.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using static System.String;

namespace Jalvelix.Repositories
{
    public class MileageRepository : EntityRepositoryBase<Mileage, DatabaseContext>, IMileageRepository
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MileageRepository(DatabaseContext context) : base(context)
        {
        }

        /// <summary>
        /// The context and the trips, as the lines of another version name them.
        /// </summary>
        DatabaseContext Context => _Context;

        /// <summary>
        /// The Get overloads, DeleteAllMileagesAsync and AddOrUpdateMileageAsync query through this
        /// set, while GetByVehicleId also reads Context.Mileages directly.
        /// </summary>
        DbSet<Mileage> Entities => GetSet();

        public async Task<List<MileageItem>> GetByVehicleId(Guid vehicleId)
        {
            // Only non-deleted rows are read here; for each calendar year of Timestamp the
            // earliest row is kept, so rows from March and July of one year give the March one.
            var mileages = (await Get(vehicleId, false))
                .GroupBy(x => x.Timestamp.Year)
                .Select(x => x.OrderBy(y => y.Timestamp).FirstOrDefault());

            var mileageItems = new List<MileageItem>();
            var mileagesList = mileages.ToList();
            // All vehicles are loaded once and used below only to look up the From and To names.
            var vehicles = await Context.Vehicles.ToListAsync();
            // These are the vehicle's other non-deleted mileages, told apart from the yearly picks
            // by Id, so with them each non-deleted mileage enters the list once; the Id filter
            // after AsEnumerable runs in memory.
            var startMileages = Context.Mileages.Where(x => x.VehicleId == vehicleId && x.IsDeleted == false).AsEnumerable().Where(x => mileagesList.All(m => m.Id != x.Id)).ToList();

            // Fuel expenses supply their Amount as the mileage value; unlike the next query, this
            // one does not filter on IsDeleted.
            var fuelStops = Context.Expenses.Where(x => x.VehicleId == vehicleId && x.ExpenseType == (int)ExpenseType.Fuel).ToList();

            var expenses = Context.Expenses.Where(x => x.VehicleId == vehicleId && x.Amount == 0 && x.IsDeleted == false).ToList();

            // The copies carry only Timestamp, Value and VehicleId; their Id keeps its default.
            foreach (var startMileage in startMileages)
                mileagesList.Add(new Mileage()
                {
                    Timestamp = startMileage.Timestamp,
                    Value = startMileage.Value,
                    VehicleId = startMileage.VehicleId
                });

            var fuelStopList = fuelStops.ToList();

            // Each expense enters as a mileage stamped with its CreatedDate.
            foreach (var fuelStop in fuelStopList)
            {
                mileagesList.Add(new Mileage
                {
                    Timestamp = fuelStop.CreatedDate,
                    Value = fuelStop.Amount,
                    VehicleId = fuelStop.VehicleId
                });
            }

            var expensesList = expenses.ToList();

            foreach (var expense in expensesList)
            {
                mileagesList.Add(new Mileage
                {
                    Timestamp = expense.CreatedDate,
                    Value = expense.Amount,
                    VehicleId = expense.VehicleId
                });
            }

            // Newest first, so the entry after each item is the next older reading.
            var orderedMileages = mileagesList.OrderByDescending(x => x.Timestamp).ToList();

            foreach (var item in orderedMileages)
            {
                var index = orderedMileages.IndexOf(item);
                // The oldest entry has no older neighbour, so n readings give n - 1 items, and
                // zero or one reading gives an empty list.
                if (index == orderedMileages.Count - 1)
                {
                    break;
                }

                var previousItem = orderedMileages[index + 1];
                // A newer value of 1500 after an older value of 1200 gives a RouteValue of 300.
                var number = item.Value - previousItem.Value;

                var mileageItem = new MileageItem
                {
                    CreatedDateText = item.Timestamp.ToString("d"),
                    RouteValue = number,
                    From = vehicles.FirstOrDefault(x => x.Id == previousItem.VehicleId)?.Name,
                    To = vehicles.FirstOrDefault(x => x.Id == item.VehicleId)?.Name
                };

                mileageItems.Add(mileageItem);
            }

            return mileageItems;
        }

        public async Task<IEnumerable<Mileage>> Get(Expression<Func<Mileage, bool>> predicate)
        {
            return await Entities.Where(predicate).ToListAsync();
        }

        public async Task<IEnumerable<Mileage>> Get(Guid vehicleId, int year, bool isDeleted)
        {
            // The year is taken from CreatedDate, not from Timestamp as in GetByVehicleId.
            return await Entities.Where(x => x.VehicleId == vehicleId && x.CreatedDate.Year == year && x.IsDeleted == isDeleted).ToListAsync();
        }

        public async Task<IEnumerable<Mileage>> Get(Guid vehicleId, bool isDeleted)
        {
            return await Entities.Where(x => x.VehicleId == vehicleId && x.IsDeleted == isDeleted).ToListAsync();
        }

        public async Task<IEnumerable<Mileage>> Get(Guid vehicleId, DateTime filterDate, bool isDeleted)
        {
            // filterDate is inclusive.
            return await Entities.Where(x => x.VehicleId == vehicleId && x.IsDeleted == isDeleted && x.CreatedDate >= filterDate).ToListAsync();
        }

        public async Task<IEnumerable<Mileage>> Get(ISpecification<Mileage> specification)
        {
            return await Entities.Where(specification.Predicate()).ToListAsync();
        }

        public async Task<IEnumerable<Mileage>> Get(bool isDeleted)
        {
            return await Entities.Where(x => x.IsDeleted == isDeleted).ToListAsync();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateMileage(Mileage mileage)
        {
            // This only marks the whole entity as modified; nothing is saved here.
            _Context.Mileages.Update(mileage);
        }

        public async Task<int> Add(Mileage mileage)
        {
            await AddMileageAsync(mileage);
            // The returned count is the rows written by the save, which includes any other pending
            // changes on the context.
            return await _Context.SaveChangesAsync();
        }

        public async Task<int> DeleteSoft(Guid id)
        {
            return await base.DeleteSoft(id);
        }

        #region Trips

        public async Task<IEnumerable<Mileage>> GetMileagesAsync(bool isDeleted = false)
        {
            return await Get(isDeleted);
        }

        public async Task<IEnumerable<Mileage>> GetMileagesAsync(Guid vehicleId, bool isDeleted = false)
        {
            return await Get(vehicleId, isDeleted);
        }

        public async Task<IEnumerable<Mileage>> GetMileagesAsync(Guid vehicleId, DateTime filterDate, bool isDeleted = false)
        {
            return await Get(vehicleId, filterDate, isDeleted);
        }

        public async Task<IEnumerable<Mileage>> GetMileagesByYearAsync(int year, Guid vehicleId, bool isDeleted = false)
        {
            return await Get(vehicleId, year, isDeleted);
        }

        public async Task<IEnumerable<Mileage>> GetMileagesAsync(ISpecification<Mileage> specification)
        {
            return await Get(specification);
        }

        public async Task<IEnumerable<Mileage>> FindBySpecificationAsync(ISpecification<Mileage> specification)
        {
            return await Get(specification);
        }

        public async Task<IEnumerable<Mileage>> GetAsync(Expression<Func<Mileage, bool>> predicate = null)
        {
            // A null predicate matches every row, deleted ones included.
            return await Get(predicate ?? (m => true));
        }

        /// <summary>
        /// The first trip of each year of the vehicle, the latest year first.
        /// </summary>
        public async Task<IEnumerable<Mileage>> GetMileageYears(Guid vehicleId, bool isDeleted = false)
        {
            // Years come from CreatedDate here, and the deleted flag is chosen by the caller.
            return (await Get(vehicleId, isDeleted))
                .GroupBy(m => m.CreatedDate.Year)
                .Select(g => g.OrderBy(m => m.CreatedDate).First())
                .OrderByDescending(m => m.CreatedDate)
                .ToList();
        }

        public async Task AddMileageAsync(Mileage mileage)
        {
            // An Id set by the caller is kept; only an empty one gets a fresh Guid before the row
            // is staged.
            if (mileage.Id == Guid.Empty)
                mileage.Id = Guid.NewGuid();

            // The timestamp is stored as a round-trip ISO 8601 string in UTC.
            mileage.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            await _Context.Mileages.AddAsync(mileage);
        }

        public Task<int> UpdateAsync(Mileage mileage)
        {
            mileage.LastUpdatedDate = DateTime.UtcNow.ToString("o");
            // Returns 1 whether or not anything changes; the caller has to save the context.
            UpdateMileage(mileage);
            return Task.FromResult(1);
        }

        /// <summary>
        /// Marks the trip deleted: it leaves the log, its row stays until it is purged.
        /// </summary>
        public async Task<int> DeleteMileageAsync(Mileage mileage)
        {
            // No save happens here, so the flag reaches the database only if the returned entity
            // is tracked and the context is saved later; 0 means no row has that Id.
            var tracked = await GetSingle(m => m.Id == mileage.Id);
            if (tracked == null)
                return 0;

            tracked.IsDeleted = true;
            return 1;
        }

        public async Task<int> DeleteAllMileagesAsync()
        {
            // Only rows not yet deleted are loaded, so the returned count leaves out rows that
            // were already deleted.
            foreach (var mileage in await Entities.Where(m => !m.IsDeleted).ToListAsync())
                mileage.IsDeleted = true;

            return await _Context.SaveChangesAsync();
        }

        public async Task<int> PurgeMileageAsync(Guid id)
        {
            // Unlike DeleteMileageAsync, this removes the row through DeleteAsync; an unknown Id
            // returns 0.
            var mileage = await GetSingle(m => m.Id == id);
            if (mileage == null)
                return 0;

            return await DeleteAsync(mileage);
        }

        /// <summary>
        /// Adds the trips that are new and updates the others, by Id (as iCloud hands them over).
        /// </summary>
        public async Task<List<MileageItem>> AddOrUpdateMileageAsync(List<Mileage> mileages)
        {
            foreach (var mileage in mileages)
            {
                // The check runs one query per item and also sees deleted rows, so a deleted row
                // with the same Id is updated, not added.
                if (await Entities.AnyAsync(m => m.Id == mileage.Id))
                    UpdateMileage(mileage);
                else
                    await AddMileageAsync(mileage);
            }

            // One save writes the whole batch, and its count is not returned.
            await _Context.SaveChangesAsync();

            // The items are built from the given objects, so new rows carry the Ids that
            // AddMileageAsync assigned.
            return mileages.Select(m => new MileageItem(m)).ToList();
        }

        #endregion
    }
}
