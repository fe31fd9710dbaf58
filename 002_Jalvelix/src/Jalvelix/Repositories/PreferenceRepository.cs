using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using static System.String;

namespace Jalvelix.Repositories
{
    public class PreferenceRepository : EntityRepositoryBase<Preference, DatabaseContext>, IPreferenceRepository
    {
        public async Task<List<PreferenceItem>> GetAll()
        {
            var preferences = await GetAll(false);
            var preferenceItems = new List<PreferenceItem>();

            foreach (var item in preferences.ToList())
            {
                var preference = Enum.GetName(typeof(InformationPreference), item.Type);
                if(IsNullOrEmpty(preference)) continue;

                var result = preference.Substring(0, preference.IndexOf("Preference", StringComparison.Ordinal))
                    .ToCharArray();
                result[0] = Char.ToLowerInvariant(result[0]);
                var valueToDisplay = new string(result);

                preferenceItems.Add(new PreferenceItem
                {
                    Id = item.Id,
                    Type = item.Type,
                    Value = item.Value,
                    Display = valueToDisplay
                });
            }

            return preferenceItems;
        }

        public async Task<IEnumerable<Preference>> GetAll(bool isDeleted)
        {
            return await base.Get(isDeleted);
        }

        public async Task<Preference> GetByType(int type)
        {
            var preferenceList = (await base.Get(false)).Where(x => x.Type == type).ToList();
            return preferenceList.Count > 0 ? preferenceList[0] : null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task<int> UpdatePreference(Preference preference)
        {
            return await Update(preference);
        }

        public async Task<int> Add(Preference preference)
        {
            return await base.Add(preference);
        }
    }
}
