/*
 * Passes emergency-contact operations straight through to the emergency contact repository reached
 * via the shared unit of work. Add and update both call the same AddOrUpdateContact, so the
 * repository decides whether a row is inserted or changed, and the cloud-named add does the same.
 * Delete first looks the contact up by id and hands that result to DeleteAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Helpers;
using Jalvelix.IContracts;

namespace Jalvelix.Services
{
    public class EmergencyContactService : IEmergencyContactService
    {
        #region privates

        public IRepositoryUnitOfWork _UnitOfWork = null;
        private IEmergencyContactCloudKit _EmergencyContactCloudKit;
        #endregion privates

        public EmergencyContactService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }
//-------------------------BackEnd Services----------------
        public async Task<IEnumerable<EmergencyContact>> GetContactsAsync(bool isDeleted = false)
        {
            // isDeleted defaults to false, so callers that pass nothing get the repository's
            // result for false.
            return await _UnitOfWork._EmergencyContactRepository.GetContacts(isDeleted);
        }

        public async Task<int> AddContactAsync(EmergencyContact contact)
        {
            return await _UnitOfWork._EmergencyContactRepository.AddOrUpdateContact(contact);
        }

        public async Task<int> UpdateContactAsync(EmergencyContact contact)
        {
            return await _UnitOfWork._EmergencyContactRepository.AddOrUpdateContact(contact);
        }

        public async Task<int> DeleteContactAsync(Guid id)
        {
            // The lookup is awaited inside the argument, so it completes before DeleteAsync runs.
            // What happens when no contact has the id rests on the repository.
            return await _UnitOfWork._EmergencyContactRepository.DeleteAsync(await _UnitOfWork._EmergencyContactRepository.GetEmergencyContactByIdAsync(id));
        }
//--------------------Cloud Services----------------------
        public async Task<int> AddContactViaCloudAsync(EmergencyContact contact)
        {
            return await _UnitOfWork._EmergencyContactRepository.AddOrUpdateContact(contact);
        }

        public async Task UpdateContactViaCloudAsync(EmergencyContact contact, int transactionType)
        {
        }

        public async Task DeleteContactViaCloudAsync(Guid id)
        {
        }
    }
}
