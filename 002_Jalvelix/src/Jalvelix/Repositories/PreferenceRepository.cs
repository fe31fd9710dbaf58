/*
 * Reads and writes Preference rows and maps them to PreferenceItem values for display. GetAll
 * loads the non-deleted rows and derives each Display text from the name of the matching
 * InformationPreference member, skipping types that have no member. The interface methods delegate
 * to GetAll, GetByType, Add and the Update that hides the base one; that Update saves at once,
 * while Add returns 1 without calling SaveChangesAsync here. UpdatePreferenceByType either adds a
 * row or sets the KeyValue of the first row of a type and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Microsoft.EntityFrameworkCore;
using static System.String;

namespace Jalvelix.Repositories
{
    public class PreferenceRepository : EntityRepositoryBase<Preference, DatabaseContext>, IPreferenceRepository
    {
        public PreferenceRepository(DatabaseContext context) : base(context)
        {
        }

        public async Task<List<PreferenceItem>> GetAll()
        {
            var preferences = await GetAll(false);
            var preferenceItems = new List<PreferenceItem>();

            foreach (var item in preferences.ToList())
            {
                // A type value with no enum member gives null, and that row is skipped.
                var preference = Enum.GetName(typeof(InformationPreference), item.PreferenceType);
                if(IsNullOrEmpty(preference)) continue;

                // Keeps the text before the first occurrence of Preference and lowercases its
                // first letter, so a member named FooPreference displays as foo; the code relies
                // on each name containing Preference after at least one character, since otherwise
                // Substring or the indexing below throws.
                var result = preference.Substring(0, preference.IndexOf("Preference", StringComparison.Ordinal))
                    .ToCharArray();
                result[0] = Char.ToLowerInvariant(result[0]);
                var valueToDisplay = new string(result);

                preferenceItems.Add(new PreferenceItem
                {
                    Id = item.Id,
                    PreferenceType = item.PreferenceType,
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
            // The filter runs in memory after all non-deleted rows are loaded; with several rows
            // of one type the first one returned wins, and no row gives null.
            var preferenceList = (await base.Get(false)).Where(x => x.PreferenceType == type).ToList();
            return preferenceList.Count > 0 ? preferenceList[0] : null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task<int> UpdatePreference(Preference preference)
        {
            // This binds to the Update declared with new in this class, so it saves at once.
            return await Update(preference);
        }

        public async Task<int> Add(Preference preference)
        {
            // The count is always 1, not a number of rows written.
            base.Add(preference);
            return 1;
        }

        /// <summary>
        /// Saves the preference as it is given, which may come from another context; the rows written.
        /// </summary>
        public new async Task<int> Update(Preference preference)
        {
            // Update marks every property as modified, so each value in the given object
            // overwrites the stored one.
            _Context.Preferences.Update(preference);
            return await _Context.SaveChangesAsync();
        }

        #region IPreferenceRepository

        public async Task<IEnumerable<Preference>> GetPreferencesAsync()
        {
            return await GetAll(false);
        }

        public async Task<Preference> GetPreferenceByTypeAsync(int type)
        {
            return await GetByType(type);
        }

        public async Task<int> AddPreferenceAsync(Preference preference)
        {
            return await Add(preference);
        }

        public async Task<int> UpdatePreferenceAsync(Preference preference)
        {
            return await UpdatePreference(preference);
        }

        /// <summary>
        /// Adds the preferences that are new and updates the others, by Id; the preferences shown as information.
        /// </summary>
        public async Task<List<PreferenceItem>> AddOrUpdatePreferenceAsync(List<Preference> preferences)
        {
            foreach (var preference in preferences)
            {
                // The existence check also sees deleted rows; each update saves on its own, while
                // each add is only passed to base.Add here.
                if (await _Context.Preferences.AsNoTracking().AnyAsync(p => p.Id == preference.Id))
                    await Update(preference);
                else
                    await Add(preference);
            }

            // The result is read back through GetAll, so rows whose type has no enum member are
            // left out of it.
            return await GetAll();
        }

        /// <summary>
        /// Takes the preference out: the reads of preferences leave it out.
        /// </summary>
        public async Task<int> DeactiveAsync(Guid id)
        {
            return await DeleteSoft(id);
        }

        /// <summary>
        /// Adds the preference of the type with the value, or gives the one there the value; the rows written.
        /// </summary>
        public async Task<int> UpdatePreferenceByType(int actionType, string keyValue, int type)
        {
            // ADD inserts a new row even when one of that type exists, after which GetByType
            // returns whichever comes first.
            if (actionType == (int)Enums.ModelActionType.ADD)
                return await Add(new Preference { Id = Guid.NewGuid(), PreferenceType = type, KeyValue = keyValue, DateCreated = DateTime.UtcNow });

            var preference = await GetByType(type);
            // Any other action adds the row when none of that type exists.
            if (preference == null)
                return await Add(new Preference { Id = Guid.NewGuid(), PreferenceType = type, KeyValue = keyValue, DateCreated = DateTime.UtcNow });
            preference.KeyValue = keyValue;
            preference.LastUpdatedDate = DateTime.UtcNow;
            // The change is written only if the preference returned by GetByType is tracked by
            // this context; the number of rows written is returned.
            return await _Context.SaveChangesAsync();
        }

        #endregion
    }
}
