using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Resources;
using Jalvelix.Services;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class PreferenceAgent : AgentBase, IPreferenceAgent
    {
        public PreferenceAgent() { }

        public async Task<int> AddPreferenceAsync(Preference preference)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var id = await new PreferenceService(uow).AddPreferenceAsync(preference);
                return id;
            }
        }

        public async Task<IEnumerable<Preference>> GetPreferencesAsync()
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new PreferenceService(uow).GetPreferencesAsync();
                return result;
            }
        }

        public async Task<Preference> GetPreferenceByTypeAsync(int type)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var result = await new PreferenceService(uow).GetPreferenceByTypeAsync(type);
                return result;
            }
        }

        public async Task<int> UpdatePreferenceAsync(Preference preference)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var id = await new PreferenceService(uow).UpdatePreferenceAsync(preference);
                return id;
            }
        }

        /// <summary>
        /// The preference of the settings that the settings page shows: iCloud sync.
        /// </summary>
        public async Task<Preference> GetAllPreferencesAsync()
        {
            var preferences = await GetPreferencesAsync();
            return preferences.FirstOrDefault(p => p.PreferenceType == (int)PreferenceType.CloudKitSync) ?? new Preference();
        }

        /// <summary>
        /// Records whether the intro is shown on the next start.
        /// </summary>
        public async Task<int> SaveShowNewUserWalkthru(bool show)
        {
            return await SavePreferenceValue(PreferenceType.ShowNewUserWalkthru, show ? 1 : 0);
        }

        /// <summary>
        /// Turns iCloud sync on.
        /// </summary>
        public async Task<int> EnableUseCloudKit()
        {
            return await SavePreferenceValue(PreferenceType.CloudKitSync, 1);
        }

        /// <summary>
        /// The intro's slides: the app's introduction, the same on every device; one offers to turn on
        /// iCloud sync, the last to get started.
        /// </summary>
        public Task<IList<Walkthru>> GetWalkthrusBydeviceIdIncludingRelatedLinks(string deviceId)
        {
            IList<Walkthru> walkthrus = new List<Walkthru>
            {
                new Walkthru { Id = 1, Title = AppResources.Page1Action, Description = AppResources.Page1Description },
                new Walkthru { Id = 2, Title = AppResources.Page2Action, Description = AppResources.Page2Description },
                new Walkthru { Id = 3, Title = AppResources.CloudKitSettings, Description = AppResources.CloudKitDescription, CanShowCloudKitButton = true, EnableCloudKitSync = AppResources.EnableCloudKitSync },
                new Walkthru { Id = 4, Title = AppResources.Page3Action, Description = AppResources.Page3Description },
                new Walkthru { Id = 5, Title = AppResources.Page4Action, Description = AppResources.Page4Description },
                new Walkthru { Id = 6, Title = AppResources.Page5Action, Description = AppResources.Page5Description, CanShowGetStartedButton = true, GetStarted = AppResources.GetStarted },
            };

            return Task.FromResult(walkthrus);
        }

        /// <summary>
        /// Gives the preference of the type the value, adding it where there is none; the rows written.
        /// </summary>
        async Task<int> SavePreferenceValue(PreferenceType type, int value)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var service = new PreferenceService(uow);
                var preference = await service.GetPreferenceByTypeAsync((int)type);

                if (preference == null)
                    return await service.AddPreferenceAsync(new Preference { Id = Guid.NewGuid(), PreferenceType = (int)type, Value = value, DateAdded = DateTime.Now });

                preference.Value = value;
                preference.LastUpdatedDate = DateTime.Now;
                return await service.UpdatePreferenceAsync(preference);
            }
        }
    }
}
