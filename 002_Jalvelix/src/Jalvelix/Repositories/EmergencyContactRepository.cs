/*
 * Adds, updates, hard deletes and reads emergency contacts through the database context that the
 * base repository casts and holds, saving after each write. Reads pick rows by their IsDeleted
 * flag. They copy the name, phone, notes and update date into new objects sorted by name, and
 * GetAllForListAsync turns those into list items. AddOrUpdateContact first checks whether a row
 * with the contact's Id exists. It then sends the contact to the update path, which copies values
 * onto the stored row, or to the add path.
 */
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
    public class EmergencyContactRepository : EntityRepositoryBase<EmergencyContact, DatabaseContext>, IEmergencyContactRepository
    {
        public EmergencyContactRepository(object context) : base(context)
        {
        }

        /// <summary>
        /// Hides the base Add with new, so only calls made through this type's own reference land
        /// here.
        /// </summary>
        public new async Task Add(EmergencyContact contact)
        {
            await _Context.EmergencyContacts.AddAsync(contact);
            _Context.SaveChanges();
        }

        public void UpdateEmergencyContact(EmergencyContact shop)
        {
            // Throws if no row has this Id; SetValues copies the incoming values onto the tracked
            // row before the save.
            var entry = _Context.EmergencyContacts.First(c => c.Id == shop.Id);
            _Context.Entry(entry).CurrentValues.SetValues(shop);
            _Context.SaveChanges();
        }

        public new async Task<int> DeleteAsync(EmergencyContact contact)
        {
            return await base.DeleteAsync(contact);
        }

        public async Task<IEnumerable<EmergencyContact>> GetAllAsync(bool isDeleted)
        {
            // Properties left out of this projection keep their defaults in the returned contacts.
            var contacts = await _Context.EmergencyContacts
                .Where(ec => ec.IsDeleted == isDeleted)
                .Select(contact => new EmergencyContact
                {
                    Id = contact.Id,
                    Name = contact.Name,
                    Phone = contact.Phone,
                    Notes = contact.Notes,
                    IsDeleted = contact.IsDeleted,
                    LastUpdatedDate = contact.LastUpdatedDate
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
                    Phone = item.Phone,
                    Notes = item.Notes,
                    IsDeleted = item.IsDeleted,
                    LastUpdatedDate = item.LastUpdatedDate
                };
                items.Add(ec);
            }

            return items;
        }

        public async Task<EmergencyContact> GetEmergencyContactByIdAsync(Guid id)
        {
            var db = _Context;

            return await db.EmergencyContacts
                .FirstOrDefaultAsync(c => c.Id == id);
        }

        /// <summary>
        /// The contacts whose IsDeleted flag is the one asked for, by name.
        /// </summary>
        public Task<IEnumerable<EmergencyContact>> GetContacts(bool isDeleted = false)
        {
            return GetAllAsync(isDeleted);
        }

        /// <summary>
        /// Adds the contact if it is new, else updates it, by Id; the count of contacts written.
        /// </summary>
        public async Task<int> AddOrUpdateContact(EmergencyContact contact)
        {
            // The existence check runs first, so the First lookup in UpdateEmergencyContact finds
            // the row; either path returns 1 rather than the save's count.
            if (await _Context.EmergencyContacts.AnyAsync(c => c.Id == contact.Id))
                UpdateEmergencyContact(contact);
            else
                await Add(contact);

            return 1;
        }
    }
}
