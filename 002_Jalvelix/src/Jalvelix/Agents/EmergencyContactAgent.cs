using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.IContracts;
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

			return await uow.EmergencyContactRepo.GetAllActiveEmergencyContactsAsync();
		}

		public async Task<int> AddEmergencyContact(EmergencyContact contact)
		{
			using var uow = new EFRepositoryUnitOfWork();

			await uow.EmergencyContactRepo.AddAsync(contact);

			return await uow.CompleteAsync();
		}

		public async Task<int> UpdateEmergencyContact(EmergencyContact contact)
		{
			using var uow = new EFRepositoryUnitOfWork();

			return await uow.EmergencyContactRepo.UpdateAsync(contact);
		}

		public async Task<int> DeleteEmergencyContact(Guid id)
		{
			using var uow = new EFRepositoryUnitOfWork();

			return await uow.EmergencyContactRepo.DeleteAsync(id);
		}
	}
}
