/*
 * Service contract for Preference records, with the same list, fetch-by-type, add and update
 * signatures as IPreferenceRepository but without its batch, deactivate or keyed-update members.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
namespace Jalvelix.IContracts
{
    public interface IPreferenceService
    {
        Task<IEnumerable<Preference>> GetPreferencesAsync();

        Task<Preference> GetPreferenceByTypeAsync(int type);

        Task<int> AddPreferenceAsync(Preference preference);

        Task<int> UpdatePreferenceAsync(Preference preference);
    }
}
