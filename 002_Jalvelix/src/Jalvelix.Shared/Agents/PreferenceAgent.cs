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
    /// <summary>
    /// Each read opens a unit of work of its own. The report helpers load every preference and
    /// filter it in memory, so each call reads the whole set.
    /// </summary>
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
            // With no CloudKitSync row, callers get a fresh Preference that is not saved, never
            // null.
            return preferences.FirstOrDefault(p => p.PreferenceType == (int)PreferenceType.CloudKitSync) ?? new Preference();
        }

        /// <summary>
        /// Records whether the intro is shown on the next start.
        /// </summary>
        public async Task<int> SaveShowNewUserWalkthru(bool show)
        {
            // The flag is kept in the int Value as 1 for shown and 0 for hidden.
            return await SavePreferenceValue(PreferenceType.ShowNewUserWalkthru, show ? 1 : 0);
        }

        /// <summary>
        /// Turns iCloud sync on.
        /// </summary>
        public async Task<int> EnableUseCloudKit()
        {
            return await SavePreferenceValue(PreferenceType.CloudKitSync, (int)CloudKitSyncValueType.Yes);
        }

        /// <summary>
        /// The intro's slides: the app's introduction, the same on every device; one offers to turn on
        /// iCloud sync, the last to get started.
        /// </summary>
        public Task<IList<Walkthru>> GetWalkthrusBydeviceIdIncludingRelatedLinks(string deviceId)
        {
            // The slides are built in memory on every call, with no storage read, so the task is
            // already complete. The ids 1 to 6 give the order they are shown in.
            IList<Walkthru> walkthrus = new List<Walkthru>
            {
                new Walkthru { Id = 1, Title = AppResources.Page1Action, Description = AppResources.Page1Description },
                new Walkthru { Id = 2, Title = AppResources.Page2Action, Description = AppResources.Page2Description },
                new Walkthru { Id = 3, Title = AppResources.CloudKitSettings, Description = AppResources.CloudKitDescription, CanShowCloudKitButton = true, EnableCloudKitSync = AppResources.EnableCloudKitSync },
                new Walkthru { Id = 4, Title = AppResources.Page3Action, Description = AppResources.Page3Description },
                new Walkthru { Id = 5, Title = AppResources.Page4Action, Description = AppResources.Page4Description },
                new Walkthru { Id = 6, Title = AppResources.Page5Action, Description = AppResources.Page5Description, CanShowGetStartedButton = true, GetStarted = AppResources.GetStarted },
            };

            // Task.FromResult only satisfies the async signature, since the list is already built.
            return Task.FromResult(walkthrus);
        }

        /// <summary>
        /// Gives the preference of the type the value, adding it where there is none; the rows written.
        /// </summary>
        async Task<int> SavePreferenceValue(PreferenceType type, int value)
        {
            // The read and the write share one unit of work, so the update is applied to the
            // instance the service loaded.
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var service = new PreferenceService(uow);
                var preference = await service.GetPreferenceByTypeAsync((int)type);

                // A new row gets Id and DateAdded but no LastUpdatedDate.
                if (preference == null)
                    return await service.AddPreferenceAsync(new Preference { Id = Guid.NewGuid(), PreferenceType = (int)type, Value = value, DateAdded = DateTime.Now });

                preference.Value = value;
                preference.LastUpdatedDate = DateTime.Now;
                return await service.UpdatePreferenceAsync(preference);
            }
        }

        #region Report

        /// <summary>
        /// Whether the dark theme is the one chosen.
        /// </summary>
        public bool DarkModeIsEnabled()
        {
            // This is a synchronous method, so it blocks until every preference is read.
            var preferences = GetPreferencesAsync().GetAwaiter().GetResult();
            // The match relies on the stored name "Dark_Theme". A row with any other name never
            // counts as dark, even when selected.
            return preferences.Any(p => p.PreferenceType == (int)PreferenceType.Theme && p.PreferenceName == "Dark_Theme" && p.IsSelected);
        }

        /// <summary>
        /// The preference of the logo of the vehicle shown (the app keeps one); none where it was never saved.
        /// </summary>
        public async Task<Preference> GetSingleByUserPreferenceVehicleLogoAndVehicleUid(string vehicleUid)
        {
            // The lookup is by the VehicleLogo type alone.
            return await GetPreferenceByTypeAsync((int)UserPreference.VehicleLogo);
        }

        /// <summary>
        /// Adds the preference, or updates it where one of its type is kept.
        /// </summary>
        public async Task SavePreference(Preference preference)
        {
            // This read and the later add or update run in separate units of work.
            var kept = await GetPreferenceByTypeAsync(preference.PreferenceType);

            if (kept == null)
            {
                // On the add path, any Id or DateAdded the caller set is replaced.
                preference.Id = Guid.NewGuid();
                preference.DateAdded = DateTime.Now;
                await AddPreferenceAsync(preference);
                return;
            }

            // Only Value and the update date are copied to the kept row. Any other field of the
            // passed preference is not saved.
            kept.Value = preference.Value;
            kept.LastUpdatedDate = DateTime.Now;
            await UpdatePreferenceAsync(kept);
        }

        /// <summary>
        /// The distance unit chosen.
        /// </summary>
        public async Task<Preference> GetSingleByUserPreferenceDistance()
        {
            // This is null where no distance option is selected. Where several are selected, it is
            // the first in the order the service returns.
            return (await GetSelectedPreferencesAsync(UserPreference.DistanceUnit)).FirstOrDefault();
        }

        /// <summary>
        /// The fuel volume unit chosen.
        /// </summary>
        public async Task<Preference> GetSingleByUserPreferenceActualUsedVolumeUnit()
        {
            return (await GetSelectedPreferencesAsync(UserPreference.ActualUsedGasVolumeUnit)).FirstOrDefault();
        }

        /// <summary>
        /// The distance, fuel volume and fuel consumption units chosen.
        /// </summary>
        public async Task<IEnumerable<Preference>> GetByUserPreferenceDistanceAndUserPreferenceVolumeAndUserPreferenceConsumption()
        {
            // The result keeps the stored order, not the order of the kinds given. It is empty
            // where nothing is selected.
            return await GetSelectedPreferencesAsync(UserPreference.DistanceUnit, UserPreference.ActualUsedGasVolumeUnit, UserPreference.FuelConsumptionUnit);
        }

        /// <summary>
        /// The period the expense report opens on; none where it was never saved.
        /// </summary>
        public async Task<Preference> GetSingleByUserPreferenceDefaultDateReportView()
        {
            return await GetPreferenceByTypeAsync((int)UserPreference.DefaultDateReportView);
        }

        /// <summary>
        /// The options chosen among the preferences of the kinds.
        /// </summary>
        async Task<IEnumerable<Preference>> GetSelectedPreferencesAsync(params UserPreference[] types)
        {
            var preferences = await GetPreferencesAsync();
            // The int PreferenceType is cast to UserPreference to match the kinds. ToList runs the
            // filter once, before returning.
            return preferences.Where(p => p.IsSelected && types.Contains((UserPreference)p.PreferenceType)).ToList();
        }

        #endregion
    }
}
