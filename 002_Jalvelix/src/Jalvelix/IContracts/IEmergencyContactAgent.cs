/*
 * Emergency-contact operations handed to AddEmergencyViewModel: list contacts by deleted flag, add
 * or update an EF EmergencyContact, and delete one by Guid id; each write returns an int.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;

namespace Jalvelix.IContracts
{
    public interface IEmergencyContactAgent
    {
        /// <summary>
        /// Omitting the flag passes false.
        /// </summary>
        Task<IEnumerable<EmergencyContact>> GetEmergencyContacts(bool isDeleted = false);

        Task<int> AddEmergencyContact(EmergencyContact contact);

        Task<int> UpdateEmergencyContact(EmergencyContact contact);

        Task<int> DeleteEmergencyContact(Guid id);
    }
}
