/*
 * Contract for loading initial data, with an int result, and for reading Preference records as a
 * list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
namespace Jalvelix.IContracts
{
    public interface ISeedDataRepository
    {
        Task<int> InitializeData();

        Task<List<Preference>> GetPreferencesAsync();
    }
}
