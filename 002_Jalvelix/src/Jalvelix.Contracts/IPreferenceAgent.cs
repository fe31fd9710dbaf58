/*
 * Declares the contract for reading and saving user preferences. Some members return collections,
 * and others return single Preference objects looked up by an int type or by named preference
 * kinds. It also covers walkthru records for a device and a synchronous dark-mode check. Only the
 * first four members carry NoInlining.
 */
using Jalvelix.EF.Models;
using Jalvelix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace Jalvelix.IContracts
{
    public interface IPreferenceAgent
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<Preference>> GetPreferencesAsync();

        /// <summary>
        /// The type is a plain int, so callers must pass the matching number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Preference> GetPreferenceByTypeAsync(int type);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddPreferenceAsync(Preference preference);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdatePreferenceAsync(Preference preference);

        /// <summary>
        /// Despite the name, this returns a single Preference, not a collection.
        /// </summary>
        Task<Preference> GetAllPreferencesAsync();

        Task<int> SaveShowNewUserWalkthru(bool show);

        Task<int> EnableUseCloudKit();

        /// <summary>
        /// This is keyed by a device id string, and its name says related links are included with
        /// each walkthru.
        /// </summary>
        Task<IList<Walkthru>> GetWalkthrusBydeviceIdIncludingRelatedLinks(string deviceId);

        /// <summary>
        /// This is the only synchronous member; it returns a bool directly.
        /// </summary>
        bool DarkModeIsEnabled();

        Task<Preference> GetSingleByUserPreferenceVehicleLogoAndVehicleUid(string vehicleUid);

        Task SavePreference(Preference preference);

        Task<Preference> GetSingleByUserPreferenceDistance();

        Task<Preference> GetSingleByUserPreferenceActualUsedVolumeUnit();

        /// <summary>
        /// This returns a collection covering three preference kinds in one call.
        /// </summary>
        Task<IEnumerable<Preference>> GetByUserPreferenceDistanceAndUserPreferenceVolumeAndUserPreferenceConsumption();

        Task<Preference> GetSingleByUserPreferenceDefaultDateReportView();
    }
}
