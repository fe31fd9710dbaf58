using System;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;

namespace Jalvelix.Services
{
    public class PreferenceService : IPreferenceService
    {
        public IRepositoryUnitOfWork _UnitOfWork;

        public PreferenceService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        public async Task<int> AddUpdatePreferenceAsync(Preference preference)
        {
            await _UnitOfWork.PreferenceRepository.UpdateAsync(preference);
            return await _UnitOfWork.Commit();
        }

        public async Task<Preference> GetPreferenceAsync(int type)
        {
            return await _UnitOfWork.PreferenceRepository.GetPreferenceAsync(type);
        }

        public async Task<int> SetPreferenceAsync(Preference preference, int transactionType)
        {
            _ = await CreateUpdatePreference();
            return await _UnitOfWork.Commit();
        }

        public async Task<int> CreateUpdatePreference()
        {
            var preferences = await _UnitOfWork.PreferenceRepository.GetAsync();
            foreach (var preference in preferences)
            {
                await _UnitOfWork.PreferenceRepository.UpdateAsync(preference);
            }

            return await _UnitOfWork.Commit();
        }
    }
}
