/*
 * Data access for EF EmergencyContact rows: add, update, delete, fetch by deleted flag or Guid id,
 * convert rows to EmergencyContactItem models, and a single add-or-update write.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IEmergencyContactRepository
    {
        Task Add(EmergencyContact contact);

        void UpdateEmergencyContact(EmergencyContact contact);

        Task<int> DeleteAsync(EmergencyContact contact);

        Task<IEnumerable<EmergencyContact>> GetAllAsync(bool isDeleted);

        Task<List<EmergencyContactItem>> GetAllForListAsync(List<EmergencyContact> contacts);

        Task<EmergencyContact> GetEmergencyContactByIdAsync(Guid id);

        /// <summary>
        /// GetContacts and GetAllAsync both take a deleted flag; only GetContacts defaults it to
        /// false.
        /// </summary>
        Task<IEnumerable<EmergencyContact>> GetContacts(bool isDeleted = false);

        /// <summary>
        /// Returns an int like the agent's writes, whereas Add returns a plain Task and
        /// UpdateEmergencyContact returns nothing.
        /// </summary>
        Task<int> AddOrUpdateContact(EmergencyContact contact);
    }
}
