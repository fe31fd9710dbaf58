/*
 * Passes preference reads and writes to the preference repository of a unit of work.
 * GetPreferencesAsync, AddPreferenceAsync and UpdatePreferenceAsync return the repository's result
 * without a Commit. AddUpdatePreferenceAsync, SetPreferenceAsync and CreateUpdatePreference stage
 * an update and then return the result of Commit.
 */
using System;
using System.Collections.Generic;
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

        public async Task<IEnumerable<Preference>> GetPreferencesAsync()
        {
            return await _UnitOfWork.PreferenceRepository.GetPreferencesAsync();
        }

        public async Task<int> AddPreferenceAsync(Preference preference)
        {
            // Nothing here commits, so saving depends on the repository or on a later Commit on
            // the same unit of work.
            return await _UnitOfWork.PreferenceRepository.AddPreferenceAsync(preference);
        }

        public async Task<int> UpdatePreferenceAsync(Preference preference)
        {
            return await _UnitOfWork.PreferenceRepository.UpdatePreferenceAsync(preference);
        }

        public async Task<int> AddUpdatePreferenceAsync(Preference preference)
        {
            await _UnitOfWork.PreferenceRepository.UpdatePreferenceAsync(preference);
            return await _UnitOfWork.Commit();
        }

        public async Task<Preference> GetPreferenceByTypeAsync(int type)
        {
            return await _UnitOfWork.PreferenceRepository.GetPreferenceByTypeAsync(type);
        }

        public async Task<int> SetPreferenceAsync(Preference preference, int transactionType)
        {
            await _UnitOfWork.PreferenceRepository.UpdatePreferenceAsync(preference);
            return await _UnitOfWork.Commit();
        }

        public async Task<int> CreateUpdatePreference()
        {
            // Each loaded preference goes back through the update, and one Commit at the end saves
            // them all together.
            var preferences = await _UnitOfWork.PreferenceRepository.GetPreferencesAsync();
            foreach (var preference in preferences)
            {
                await _UnitOfWork.PreferenceRepository.UpdatePreferenceAsync(preference);
            }

            return await _UnitOfWork.Commit();
        }
    }
}
