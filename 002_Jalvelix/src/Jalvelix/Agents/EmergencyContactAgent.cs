/*
 * Passes emergency contact reads and changes to EmergencyContactService, each on its own unit of
 * work that is disposed when the call returns.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.EF.Models;
using Jalvelix.UoW;
using Xamarin.Essentials;


namespace Jalvelix.Agents
{
	public class EmergencyContactAgent : AgentBase, IEmergencyContactAgent
	{
		public async Task<IEnumerable<EmergencyContact>> GetEmergencyContacts(bool isDeleted = false)
		{
			using var uow = new EFRepositoryUnitOfWork();

			return await new EmergencyContactService(uow).GetContactsAsync(isDeleted);
		}

		public async Task<int> AddEmergencyContact(EmergencyContact contact)
		{
			using var uow = new EFRepositoryUnitOfWork();

			int rows = await new EmergencyContactService(uow).AddContactAsync(contact);

			// The result adds the service's count to what SaveAsync reports; for example, 0 from
			// the service and 1 from the save gives 1.
			return rows + await uow.SaveAsync();
		}

		public async Task<int> UpdateEmergencyContact(EmergencyContact contact)
		{
			using var uow = new EFRepositoryUnitOfWork();

			// The service's count is returned as is, with no SaveAsync call here.
			return await new EmergencyContactService(uow).UpdateContactAsync(contact);
		}

		public async Task<int> DeleteEmergencyContact(Guid id)
		{
			using var uow = new EFRepositoryUnitOfWork();

			// The id is passed through unchanged; the result is whatever the service reports.
			return await new EmergencyContactService(uow).DeleteContactAsync(id);
		}
	}
}
