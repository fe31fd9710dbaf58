/*
 * Declares data access for Preference records, looked up by an int type for single reads and by
 * Guid for DeactiveAsync. The batch AddOrUpdatePreferenceAsync takes Preference entities but
 * returns PreferenceItem objects, so callers get a different model type back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;
namespace Jalvelix.IContracts
{
    public interface IPreferenceRepository
    {
        Task<IEnumerable<Preference>> GetPreferencesAsync();

        Task<Preference> GetPreferenceByTypeAsync(int type);

        Task<int> AddPreferenceAsync(Preference preference);

        Task<int> UpdatePreferenceAsync(Preference preference);

        Task<List<PreferenceItem>> AddOrUpdatePreferenceAsync(List<Preference> preferences);

        Task<int> DeactiveAsync(Guid id);

        Task<int> UpdatePreferenceByType(int actionType, string keyValue, int type);
    }
}
