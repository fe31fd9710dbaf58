using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using Jalvelix.EF.Models;
using Jalvelix.EF;
using System.Resources;
using Jalvelix.IContracts;
using System.Globalization;
using Jalvelix.Helpers;
using Jalvelix.Models;

namespace Jalvelix.Repositories
{
    public class ServiceRepository : EntityRepositoryBase<ScheduledService, DatabaseContext>, IServiceRepository
    {
        public async Task<List<ScheduledServiceItem>> GetScheduledServices()
        {
            var list = new List<ScheduledServiceItem>();
            var items = await GetList(x => x.IsSyncd != true, x => x.Name);
            var list1 = new List<ScheduledService>();
            var list2 = new List<ScheduledService>();
            var list3 = new List<ScheduledService>();
            var vehicles = new List<Vehicle>();
            var shops = new List<Shop>();
            foreach (var item in items)
            {
                if (item.IsDone)
                {
                    list3.Add(item);
                }
                else
                {

                    var dateDifference = item.Date - DateTime.Now;
                    if (dateDifference.Days <= 5)
                    {
                        list1.Add(item);
                    }
                    else
                    {
                        list2.Add(item);
                    }
                }
            }

            if (list1.Count > 0)
            {
                var ii = 0;
                var m = Strings.Overdue;
                var strings = m.Split('|');
                var headerItem = new ScheduledServiceItem
                {
                    Header = strings[0],
                    Level = 1
                };
                list.Add(headerItem);
                foreach (var item in list1)
                {
                    var name = "";
                    if (item.ShopId != null || item.ShopId != Guid.Empty)
                    {
                        var shop = await EntityDB.Shops.Where(x => x.Id == item.ShopId).FirstOrDefaultAsync();
                        if (shop != null)
                        {
                            name = shop.Name;
                            shops.Add(shop);
                        }
                    }
                    
                    var date = string.Join(".", item.Date.ToString("d", null).Split('.').ToList().Select(s => s.Length == 1 ? s.PadLeft(2, '0') : s));
                    var serviceDate = DateTimeOffset.ParseExact(date, PreferencesCache.RegionFormat, CultureInfo.InvariantCulture).DateTime;
                    var vehicle = await EntityDB.Vehicle.Where(x => x.Id == item.VehicleId).FirstOrDefaultAsync();
                    var title = string.Format(strings[2] + " '{0}'", vehicle != null ? Crypto.Decrypt(vehicle.Make, Shared.DecryptPassword) + " " + Crypto.Decrypt(vehicle.Model, Shared.DecryptPassword) : "");

                    if (vehicle != null)
                    {
                        vehicles.Add(vehicle);
                    }

                    var serviceItem = new ScheduledServiceItem
                    {
                        Title = strings[1],
                        Id = item.Id,
                        Name = title,
                        Shop = name,
                        FormattedDate = serviceDate.ToString("dd MMM yyyy HH:mm"),
                        IsDone = item.IsDone,
                        IsEven = (ii % 2).Equals(0) ? true : false,
                        Odo = item.Odo.ToString("N0") + " ",
                        OdoName = Helpers.PreferencesCache.DistanceUnit.Name,
                        Remark = item.Remark,
                        ServiceColor = item.Color,
                        ServiceType = App.ServiceTypes.Where(x => x.Id.Equals(item.ServiceType)).FirstOrDefault().Description
                    };

                    list.Add(serviceItem);
                    ii++;
                }
            }

            if (list2.Count > 0)
            {
                var ii = 0;
                var m = Strings.ScheduledServices;
                var strings = m.Split('|');
                var headerItem = new ScheduledServiceItem
                {
                    Header = strings[0],
                    Level = 2
                };
                list.Add(headerItem);
                foreach (var item in list2)
                {
                    var name = "";
                    if (item.ShopId != null || item.ShopId != Guid.Empty)
                    {
                        var shop = await EntityDB.Shops.Where(x => x.Id == item.ShopId).FirstOrDefaultAsync();
                        if (shop != null)
                        {
                            name = shop.Name;
                            shops.Add(shop);
                        }
                    }

                    var date = string.Join(".", item.Date.ToString("d", null).Split('.').ToList().Select(s => s.Length == 1 ? s.PadLeft(2, '0') : s));
                    var serviceDate = DateTimeOffset.ParseExact(date, PreferencesCache.RegionFormat, CultureInfo.InvariantCulture).DateTime;

                    var vehicle = await EntityDB.Vehicle.Where(x => x.Id == item.VehicleId).FirstOrDefaultAsync();
                    var title = string.Format(strings[2] + " '{0}'", vehicle != null ? Crypto.Decrypt(vehicle.Make, Shared.DecryptPassword) + " " + Crypto.Decrypt(vehicle.Model, Shared.DecryptPassword) : "");

                    if (vehicle != null)
                    {
                        vehicles.Add(vehicle);
                    }

                    var serviceItem = new ScheduledServiceItem
                    {
                        Title = strings[1],
                        Id = item.Id,
                        Name = title,
                        Shop = name,
                        FormattedDate = serviceDate.ToString("dd MMM yyyy HH:mm"),
                        IsDone = item.IsDone,
                        IsEven = (ii % 2).Equals(0) ? true : false,
                        Odo = item.Odo.ToString("N0") + " ",
                        OdoName = Helpers.PreferencesCache.DistanceUnit.Name,
                        Remark = item.Remark,
                        ServiceColor = item.Color,
                        ServiceType = App.ServiceTypes.Where(x => x.Id.Equals(item.ServiceType)).FirstOrDefault().Description
                    };

                    list.Add(serviceItem);
                    ii++;
                }
            }

            if (list3.Count > 0)
            {
                var ii = 0;
                var m = Strings.ClosedServices;
                var strings = m.Split('|');
                var headerItem = new ScheduledServiceItem
                {
                    Header = strings[0],
                    Level = 3
                };
                list.Add(headerItem);
                foreach (var item in list3)
                {
                    var name = "";
                    if (item.ShopId != null || item.ShopId != Guid.Empty)
                    {
                        var shop = await EntityDB.Shops.Where(x => x.Id == item.ShopId).FirstOrDefaultAsync();
                        if (shop != null)
                        {
                            name = shop.Name;
                            shops.Add(shop);
                        }
                    }

                    var date = string.Join(".", item.Date.ToString("d", null).Split('.').ToList().Select(s => s.Length == 1 ? s.PadLeft(2, '0') : s));
                    var serviceDate = DateTimeOffset.ParseExact(date, PreferencesCache.RegionFormat, CultureInfo.InvariantCulture).DateTime;

                    var vehicle = await EntityDB.Vehicle.Where(x => x.Id == item.VehicleId).FirstOrDefaultAsync();
                    var title = string.Format(strings[2] + " '{0}'", vehicle != null ? Crypto.Decrypt(vehicle.Make, Shared.DecryptPassword) + " " + Crypto.Decrypt(vehicle.Model, Shared.DecryptPassword) : "");

                    if (vehicle != null)
                    {
                        vehicles.Add(vehicle);
                    }

                    var serviceItem = new ScheduledServiceItem
                    {
                        Title = strings[1],
                        Id = item.Id,
                        Name = title,
                        Shop = name,
                        FormattedDate = serviceDate.ToString("dd MMM yyyy HH:mm"),
                        IsDone = item.IsDone,
                        IsEven = (ii % 2).Equals(0) ? true : false,
                        Odo = item.Odo.ToString("N0") + " ",
                        OdoName = Helpers.PreferencesCache.DistanceUnit.Name,
                        Remark = item.Remark,
                        ServiceColor = item.Color,
                        ServiceType = App.ServiceTypes.Where(x => x.Id.Equals(item.ServiceType)).FirstOrDefault().Description
                    };

                    list.Add(serviceItem);
                    ii++;
                }
            }
            return list;
        }

        public async Task<Guid> SaveNewScheduledService(ScheduledService vehicle)
        {
            vehicle.Id = Guid.NewGuid();
            vehicle.DateAdded = DateTime.Now;
            var query = await EntityDB.ScheduledService.AddAsync(vehicle);
            await EntityDB.SaveChangesAsync();
            return query.Entity.Id;
        }

        public async Task<JalvelixEvent> SaveJalvelixEvent(JalvelixEvent jalvelixEvent)
        {
            JalvelixEvent returnedEv;
            var ev = await GetJalvelixEventBySourceId(jalvelixEvent.SourceId);
            if (ev == null)
            {
                returnedEv = jalvelixEvent;
            }
            else
            {
                returnedEv = ev;
            }

            returnedEv.Status = jalvelixEvent.Status;
            returnedEv.Type = jalvelixEvent.Type;
            returnedEv.SourceId = jalvelixEvent.SourceId;
            returnedEv.Date = jalvelixEvent.Date;
            returnedEv.IsCanceled = jalvelixEvent.IsCanceled;

            if (ev == null)
            {
                returnedEv.Id = Guid.NewGuid();
                returnedEv.DateAdded = DateTime.Now;
                var exv = await EntityDB.JalvelixEvent.AddAsync(jalvelixEvent);
            }
            else
            {
                EntityDB.JalvelixEvent.Update(returnedEv);
            }
            await EntityDB.SaveChangesAsync();
            return returnedEv;
        }

        public async Task<ScheduledService> SaveScheduledService(ScheduledService vehicle)
        {
            var query = EntityDB.ScheduledService.Update(vehicle);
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
            var list = await GetSingleJalvelixEvent(item => item.SourceId == sourceId);
            return list;
        }

        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesByIsDoneOrIsDone(bool isDeleted)
        {
            var list = await GetList(item => item.IsDone == isDeleted && item.IsSyncd != true, item => item.DateAdded, null);
            return list;
        }

        public async Task<IEnumerable<ScheduledService>> GetScheduledServicesBy(ISpecification<ScheduledService> specification)
        {
            var list = await GetList(specification.Predicate, x => x.Name, null);
            return list;
        }

        public async Task<int> DeleteScheduledService(ScheduledService vehicle)
        {
            EntityDB.ScheduledService.Remove(vehicle);
            return await EntityDB.SaveChangesAsync();
        }

        public async Task<int> DeleteJalvelixEvent(JalvelixEvent jalvelixEvent)
        {
            EntityDB.JalvelixEvent.Remove(jalvelixEvent);
            return await EntityDB.SaveChangesAsync();
        }

        public void UpdateScheduledService(ScheduledService vehicle)
        {
            EntityDB.ScheduledService.Update(vehicle);
            EntityDB.SaveChangesAsync();
        }
    }
}
