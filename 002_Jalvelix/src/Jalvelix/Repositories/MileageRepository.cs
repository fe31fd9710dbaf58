using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using static System.String;

namespace Jalvelix.Repositories
{
    public class MileageRepository : EntityRepositoryBase<Expense, DatabaseContext>, IMileageRepository
    {
        public async Task<List<MileageItem>> GetByVehicleId(Guid vehicleId)
        {
            var mileages = (await Get(vehicleId, false))
                .GroupBy(x => x.Timestamp.Year)
                .Select(x => x.OrderBy(y => y.Timestamp).FirstOrDefault());

            var mileageItems = new List<MileageItem>();
            var mileagesList = mileages.ToList();
            var vehicles = await Context.Vehicles.ToListAsync();
            var startMileages = Context.VehicleMilages.Where(x => x.VehicleId == vehicleId).ToList();

            var fuelStops = Context.FuelStops.Where(x => x.VehicleId == vehicleId).ToList();

            var expenses = Context.Expenses.Where(x => x.VehicleId == vehicleId && x.Value == 0 && x.IsDeleted == false).ToList();

            foreach (var startMileage in startMileages)
                mileagesList.Add(new Mileage()
                {
                    Timestamp = startMileage.Timestamp,
                    Value = startMileage.Value,
                    VehicleId = startMileage.VehicleId
                });

            var fuelStopList = fuelStops.ToList();

            foreach (var fuelStop in fuelStopList)
            {
                mileagesList.Add(new Mileage
                {
                    Timestamp = fuelStop.Timestamp,
                    Value = fuelStop.Value,
                    VehicleId = fuelStop.VehicleId
                });
            }

            var expensesList = expenses.ToList();

            foreach (var expense in expensesList)
            {
                mileagesList.Add(new Mileage
                {
                    Timestamp = expense.Timestamp,
                    Value = expense.Value,
                    VehicleId = expense.VehicleId
                });
            }

            var orderedMileages = mileagesList.OrderByDescending(x => x.Timestamp).ToList();

            foreach (var item in orderedMileages)
            {
                var index = orderedMileages.IndexOf(item);
                if (index == orderedMileages.Count - 1)
                {
                    break;
                }

                var previousItem = orderedMileages[index + 1];
                var number = item.Value - previousItem.Value;

                var mileageItem = new MileageItem
                {
                    Date = item.Timestamp.ToString("d"),
                    Number = number,
                    From = vehicles.FirstOrDefault(x => x.VehicleId == previousItem.VehicleId)?.Name,
                    To = vehicles.FirstOrDefault(x => x.VehicleId == item.VehicleId)?.Name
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
            return await Entities.Where(x => x.VehicleId == vehicleId && x.Timestamp.Year == year && x.IsDeleted == isDeleted).ToListAsync();
        }

        public async Task<IEnumerable<Mileage>> Get(Guid vehicleId, bool isDeleted)
        {
            return await Entities.Where(x => x.VehicleId == vehicleId && x.IsDeleted == isDeleted).ToListAsync();
        }

        public async Task<IEnumerable<Mileage>> Get(Guid vehicleId, DateTime filterDate, bool isDeleted)
        {
            return await Entities.Where(x => x.VehicleId == vehicleId && x.IsDeleted == isDeleted && x.Timestamp >= filterDate).ToListAsync();
        }

        public async Task<IEnumerable<Mileage>> Get(ISpecification<Mileage> specification)
        {
            return await Entities.Where(specification.Expression).ToListAsync();
        }

        public async Task<IEnumerable<Mileage>> Get(bool isDeleted)
        {
            return await Entities.Where(x => x.IsDeleted == isDeleted).ToListAsync();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateMileage(Mileage mileage)
        {
            Update(mileage);
        }

        public async Task<int> Add(Mileage mileage)
        {
            return await base.Add(mileage);
        }

        public async Task<int> DeleteSoft(Guid id)
        {
            return await base.DeleteSoft(id);
        }
    }
}
