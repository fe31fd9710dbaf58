/*
 * Async twin of IEmergencyContactAgent: the same four operations, with matching parameters and
 * results, renamed with an Async suffix; an omitted deleted flag means false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;

namespace Jalvelix.IContracts
{
    public interface IEmergencyContactService
    {
        Task<IEnumerable<EmergencyContact>> GetContactsAsync(bool isDeleted = false);

        Task<int> AddContactAsync(EmergencyContact contact);

        Task<int> UpdateContactAsync(EmergencyContact contact);

        Task<int> DeleteContactAsync(Guid id);
    }
}
