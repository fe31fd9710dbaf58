using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;

namespace Jalvelix.Repositories
{
    public class EmergencyContactRepository : EntityRepositoryBase<Shop, DatabaseContext>, IEmergencyContactRepository
    {
        public EmergencyContactRepository(object context) : base(context)
        {
        }

        public new async Task Add(EmergencyContact contact)
        {
            _Context.Entry(contact.Shop).State = EntityState.Unchanged;
            await _Context.EmergencyContacts.AddAsync(contact);
            _Context.SaveChanges();
        }

        public void UpdateEmergencyContact(EmergencyContact shop)
        {
            var entry = _Context.EmergencyContacts.First(c => c.Id == shop.Id);
            _Context.Entry(entry.Shop).State = EntityState.Unchanged;
            _Context.SaveChanges();
        }

        public new async Task<int> DeleteAsync(EmergencyContact contact)
        {
            _Context.Entry(contact.Shop).State = EntityState.Unchanged;
            return await base.DeleteAsync(contact);
        }

        public async Task<IEnumerable<EmergencyContact>> GetAllAsync(bool isDeleted)
        {
            var contacts = await _Context.EmergencyContacts
                .Include(ec => ec.Shop)
                .Where(ec => ec.IsDeleted == isDeleted)
                .Select(contact => new EmergencyContact
                {
                    Id = contact.Id,
                    Name = contact.Name,
                    Number = contact.Number,
                    ShopId = contact.ShopId,
                    Shop = contact.Shop,
                    IsDeleted = contact.IsDeleted,
                    CreatedOn = contact.CreatedOn,
                    ModifiedOn = contact.ModifiedOn
                })
                .OrderBy(contact => contact.Name)
                .ToListAsync();
            return contacts;
        }

        public async Task<List<EmergencyContactItem>> GetAllForListAsync(List<EmergencyContact> contacts)
        {
            string[] cultures = { "fi", "sv", "en" };
            if (contacts == null)
                return null;
            var items = new List<EmergencyContactItem>();
            foreach (var item in contacts)
            {
                var ec = new EmergencyContactItem
                {
                    Id = item.Id,
                    Name = item.Name,
                    Number = item.Number,
                    ShopId = item.ShopId,
                    Shop = item.Shop,
                    ShopName = item.Shop.Names
                        .Where(n => cultures.Contains(n.Culture) && n.IsDeleted == false)
                        .OrderBy(n => n.Name)
                        .First().Name,
                    IsDeleted = item.IsDeleted,
                    CreatedOn = item.CreatedOn,
                    ModifiedOn = item.ModifiedOn
                };
                items.Add(ec);
            }

            return items;
        }

        public async Task<EmergencyContact> GetEmergencyContactByIdAsync(int id)
        {
            var db = _Context;

            return await db.EmergencyContacts
                .Include(l => l.Shop)
                .FirstOrDefaultAsync(c => c.Id == id);
        }
    }
}
