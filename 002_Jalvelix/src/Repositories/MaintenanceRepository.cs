using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.Utilities.Resources;
using Xamarin.Forms;

namespace Jalvelix.Repositories
{
    public class MaintenanceRepository : EntityRepositoryBase<Maintenance, DatabaseContext>, IMaintenanceRepository
    {
        public async Task InsertMaintenanceAsync(Maintenance maintenance)
        {
            await Insert(maintenance);
        }

        public async Task<IEnumerable<Maintenance>> ListMaintenancesByVehicleAsync(Guid vehicleId)
        {
            List<Maintenance> result = await List(m => ((m.Vehicle.Id == vehicleId) && (!m.IsDeleted) && (m.ParentId == null || m.ParentId == Guid.Empty)), Maintenance.Include(nameof(Maintenance.Category)).Include(nameof(Maintenance.Expense)));
            IEnumerable<Maintenance> filteredSortedResult=from m in result
                                                  orderby m.Date descending
                                                   group m by  m.SubCategory.Value  into gm
                                                   select gm.First();

            return filteredSortedResult;
        }

        public async Task<List<MaintenanceItem>> ListPagedMaintenancesByVehicleAsync(List<Maintenance> maintenances, Vehicle vehicle)
        {
            var items = new List<MaintenanceItem>();
            foreach (Maintenance m in maintenances)
            {
                // query vehicles that have used this shop  - start
                foreach (var record in await Context.Vehicle.ToListAsync())
                {
                    record.Collection = record.Year + " " + record.Make + " " + record.Model;
                }
                List<Vehicle> Vehicles = await Context.Vehicle.Where(i => i.Id == m.Vehicle.Id).ToListAsync();
                // query vehicles that have used this shop  - finish


                // query shops that have performed jobs for the vehicle  - start
                List<Shop> shops = await Context.Shop.Where(x => x.Id == m.Shop.Id).ToListAsync();
                // query shops that have performed jobs for the vehicle  - finish

                // query Expense  - start
                List<Expense> expenses = await Context.Expense.Where(e => e.Id == m.Expense.Id).ToListAsync();

                List<Maintenance> Maintenance = await Context.Maintenance.Where(i => i.Id == m.Id ).ToListAsync();

                string[] ReceiptType = AppResource.ReceiptType.Split(',');


                var item = new MaintenanceItem()
                {
                    Id=m.Id,
                    Maintenance=m,
                    Heading = $"{Vehicles.FirstOrDefault().Collection}",
                    SubHeading = $"{shops.FirstOrDefault().ShopName}",
                    Price=m.Expense.TotalPrice,
                    TotalPrice= m.Expense.TotalPrice.ToString("N", new CultureInfo(Settings.UserSettingCulture)),
                    Discount = m.Expense.Discount,
                    ImageChar = Char.ConvertFromUtf32(int.Parse(FontAwesomeIcons.CarBattery, System.Globalization.NumberStyles.HexNumber)),
                    Name=m.Name,
                    Vehicle=m.Vehicle,
                    Tax=m.Expense.Tax,
                    Odometer=m.Odometer,
                    Date = m.Date,
                    Currency = m.Expense.Currency,
                    Description = m.Description,
                    IsDeleted = m.IsDeleted,
                    SubCategory = m.SubCategory.Value,
                    ParentId = (m.ParentId==null)? Guid.Empty : (Guid)m.ParentId
                    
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
            Maintenance maintenance = await Context.Maintenance.Where (i=>i.Id == id).Include(i=>i.Expense).FirstOrDefaultAsync();
            if(maintenance!=null)
            {
                await Context.Database.ExecuteSqlRawAsync("DELETE FROM MaintenanceFts WHERE Id = {0}", maintenance.Id);
                Context.Remove(maintenance.Expense);
                return await Context.SaveChangesAsync();
            }
            return 0;
        }
        
        public void UpdateMaintenance(Maintenance maintenance)
        {
            Update(maintenance);
            Context.SaveChangesAsync().ConfigureAwait(false);
        }

        public async Task<int> UpdateMaintenanceAsync(Maintenance maintenance)
        {
            Context.Attach(maintenance);
            
            var entry = Context.Update(maintenance); 
            entry.Property(e => e.CreatedBy).IsModified = false;
            entry.Property(e => e.CreatedDate).IsModified = false;

            int result = await Context.SaveChangesAsync();
            
            return result;
        }
        public async Task<IEnumerable<Maintenance>> ListMaintenancesByVehicleIncludeAsync(Guid vehicleId, bool isDeleted)
        {
            List<Maintenance> query = await List(i=> i.VehicleId == vehicleId && i.IsDeleted== isDeleted,Maintenance.Include(nameof(Maintenance.Category))
                .Include(nameof(Maintenance.Expense))
                .Include(nameof(Maintenance.Vehicle))
                .Include(nameof(Maintenance.Shop)));

            return query;
        }

        public async Task<IEnumerable<Maintenance>> ListMaintenancesByVehicleIncludeAsync(Guid vehicleId, bool isDeleted,DateTime filterDate)
        {
            List<Maintenance> query = await List(i => i.VehicleId == vehicleId && i.IsDeleted == isDeleted && i.Date <= filterDate, Maintenance.Include(nameof(Maintenance.Category))
                .Include(nameof(Maintenance.Expense))
                .Include(nameof(Maintenance.Vehicle))
                .Include(nameof(Maintenance.Shop)));


            return query;
        }

        public async Task<IEnumerable<Maintenance>> ListIncludeAsync(bool isDeleted)
        {
            List<Maintenance> maintenances = await List(i=>i.IsDeleted == isDeleted, Maintenance.Include(nameof(Maintenance.Category))
                .Include(nameof(Maintenance.Expense))
                .Include(nameof(Maintenance.Vehicle))
                .Include(nameof(Maintenance.Shop)));
            return maintenances;
        }
        public async Task<IEnumerable<Maintenance>> ListIncludeAsync(ISpecification<Maintenance> specification)
        {
            if (specification.IsSatisfied)
            {
                return await ListIncludeAsync(specification.IsDeleted);
            }
            else
            {
                List<Maintenance> final=new List<Maintenance>();
                foreach (Maintenance maintenance in await ListIncludeAsync(specification.IsDeleted))
                {
                    if (specification.IsSatisfiedBy(maintenance))
                    {
                        final.Add(maintenance);
                    }
                }
                return final;
            }
        }
        
    }
}
