/*
 * Resets the app's preference rows to a fixed set of defaults and reads them back.
 * SavePreferencesFromFile first loads every preference and deletes those of twelve types one row
 * at a time. It then builds new rows in code, with display texts from
 * Helpers.Settings.GeneralSettings, and saves each one through SaveNewPreference. Each save stamps
 * DateAdded with the current time and commits on its own, and the reads order by DateAdded, so the
 * order of the save calls decides which row of a type GetPreferenceByType returns. InitializeData
 * and GetPreferencesAsync are the ISeedDataRepository entry points over these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using Jalvelix.EF.Models;
using Jalvelix.EF;
using System.Resources;
using Jalvelix.IContracts;
using Jalvelix.Enums;

namespace Jalvelix.Repositories
{
    public class SeedDataRepository : EntityRepositoryBase<Preference, DatabaseContext>, ISeedDataRepository
    {
        public SeedDataRepository(DatabaseContext context) : base(context)
        {
        }

        #region ISeedDataRepository

        /// <summary>
        /// Seeds the app's default preferences.
        /// </summary>
        public async Task<int> InitializeData()
        {
            // Passes on the 1 that SavePreferencesFromFile returns once every delete and save has
            // finished, and a failing save ends the call with its exception instead.
            return await SavePreferencesFromFile();
        }

        public async Task<List<Preference>> GetPreferencesAsync()
        {
            // Returns every preference of every type, oldest DateAdded first.
            return await GetPreferencesList();
        }

        #endregion

        #region Preferences

        /// <summary>
        /// Each delete and each save below commits on its own, so an exception partway leaves the
        /// rows handled so far committed and the rest unchanged.
        /// </summary>
        public async Task<int> SavePreferencesFromFile()
        {
            // One snapshot of all rows serves the twelve filters below. The CloudKitSync and
            // ShowNewUserWalkthru types seeded at the end are not among them, so their earlier
            // rows stay and each run adds one more row of each.
            var list = await GetPreferencesList();
            // Each match is removed and committed separately, one SaveChanges per row, so for
            // example three stored Performance rows mean three commits.
            foreach (var performance in list.Where(x => x.PreferenceType == (int)PreferenceType.Performance))
                await DeletePreference(performance);

            foreach (var fuel in list.Where(x => x.PreferenceType == (int)PreferenceType.FuelConsumptionUnit))
                await DeletePreference(fuel);

            foreach (var fuel2 in list.Where(x => x.PreferenceType == (int)PreferenceType.FuelType))
                await DeletePreference(fuel2);

            foreach (var fuel3 in list.Where(x => x.PreferenceType == (int)PreferenceType.FuelUnit))
                await DeletePreference(fuel3);

            foreach (var storage in list.Where(x => x.PreferenceType == (int)PreferenceType.StorageUnit))
                await DeletePreference(storage);

            foreach (var distance in list.Where(x => x.PreferenceType == (int)PreferenceType.DistanceUnit))
                await DeletePreference(distance);

            foreach (var height in list.Where(x => x.PreferenceType == (int)PreferenceType.HeightUnit))
                await DeletePreference(height);

            foreach (var weight in list.Where(x => x.PreferenceType == (int)PreferenceType.WeightUnit))
                await DeletePreference(weight);

            foreach (var currency in list.Where(x => x.PreferenceType == (int)PreferenceType.Currency))
                await DeletePreference(currency);

            foreach (var theme in list.Where(x => x.PreferenceType == (int)PreferenceType.Theme))
                await DeletePreference(theme);

            foreach (var regionFormat in list.Where(x => x.PreferenceType == (int)PreferenceType.RegionFormat))
                await DeletePreference(regionFormat);

            foreach (var timeFormat in list.Where(x => x.PreferenceType == (int)PreferenceType.TimeFormat))
                await DeletePreference(timeFormat);

            // These are four Performance rows, none selected. PreferenceName holds a fixed string,
            // while Name takes its text from GeneralSettings.
            var pref1 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.Performance,
                PreferenceName = "Dyno",
                IsSelected = false,
                Name = Helpers.Settings.GeneralSettings.Performance1
            };
            var pref2 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.Performance,
                PreferenceName = "torque",
                IsSelected = false,
                Name = Helpers.Settings.GeneralSettings.Performance2
            };
            var pref3 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.Performance,
                PreferenceName = "wattage",
                IsSelected = false,
                Name = Helpers.Settings.GeneralSettings.Performance3
            };
            var pref4 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.Performance,
                PreferenceName = "kw",
                IsSelected = false,
                Name = Helpers.Settings.GeneralSettings.Performance4
            };
            // These are saved before every other type, so they get the earliest DateAdded of this
            // run and, barring clock ties, pref1 ("Dyno") is the Performance row that
            // GetPreferenceByType returns.
            await SaveNewPreference(pref1);
            await SaveNewPreference(pref2);
            await SaveNewPreference(pref3);
            await SaveNewPreference(pref4);

            //FuelConsumptionUnits
            var fuel1 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.FuelConsumptionUnit,
                PreferenceName = "km/L",
                IsSelected = false,
                Name = Helpers.Settings.GeneralSettings.FuelConsumption1,
                Name1 = Helpers.Settings.GeneralSettings.FuelConsumption11
            };
            // Fuel-consumption rows carry a second text in Name1 as well as Name, and none of the
            // three is selected.
            var fuel5 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.FuelConsumptionUnit,
                PreferenceName = "milesPerGallon",
                IsSelected = false,
                Name = Helpers.Settings.GeneralSettings.FuelConsumption3,
                Name1 = Helpers.Settings.GeneralSettings.FuelConsumption31
            };
            var fuel6 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.FuelConsumptionUnit,
                PreferenceName = "kilometerPerTancad",
                IsSelected = false,
                Name = Helpers.Settings.GeneralSettings.FuelConsumption4,
                Name1 = Helpers.Settings.GeneralSettings.FuelConsumption41
            };

            // These are three FuelType rows, all unselected, each with both Name and Name1 texts.
            var fuel8 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.FuelType,
                PreferenceName = "petrol",
                Name = Helpers.Settings.GeneralSettings.FuelType1,
                Name1 = Helpers.Settings.GeneralSettings.FuelType11,
                IsSelected = false
            };
            var fuel9 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.FuelType,
                PreferenceName = "diesel",
                Name = Helpers.Settings.GeneralSettings.FuelType2,
                Name1 = Helpers.Settings.GeneralSettings.FuelType21,
                IsSelected = false
            };
            var fuel10 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.FuelType,
                PreferenceName = "electric",
                Name = Helpers.Settings.GeneralSettings.FuelType3,
                Name1 = Helpers.Settings.GeneralSettings.FuelType31,
                IsSelected = false
            };

            // The "litre" PreferenceName also appears under StorageUnit below, so a lookup by that
            // name alone needs the type as well to find one row.
            var fuel12 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.FuelUnit,
                PreferenceName = "litre",
                Name = Helpers.Settings.GeneralSettings.FuelUnit1,
                Name1 = Helpers.Settings.GeneralSettings.FuelUnit11,
                IsSelected = false
            };
            var fuel13 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.FuelUnit,
                PreferenceName = "gallon",
                Name = Helpers.Settings.GeneralSettings.FuelUnit2,
                Name1 = Helpers.Settings.GeneralSettings.FuelUnit21,
                IsSelected = false
            };

            // StorageUnit rows use Name only, and storage2 takes its text from Storage3.
            var storage1 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.StorageUnit,
                PreferenceName = "cc",
                Name = Helpers.Settings.GeneralSettings.Storage1,
                IsSelected = false
            };
            var storage2 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.StorageUnit,
                PreferenceName = "litre",
                Name = Helpers.Settings.GeneralSettings.Storage3,
                IsSelected = false
            };

            // Distance units
            var mileId = Guid.NewGuid();
            // mile sets no IsSelected, so it keeps whatever the Preference model defaults to,
            // while kmu below is marked as the selected distance unit.
            var mile = new Preference
            {
                Id = mileId,
                PreferenceType = (int)PreferenceType.DistanceUnit,
                PreferenceName = "mile",
                Name = Helpers.Settings.GeneralSettings.DistanceMile,
                Name1 = Helpers.Settings.GeneralSettings.DistanceMile1,
            };
            var kmuId = Guid.NewGuid();
            var kmu = new Preference
            {
                Id = kmuId,
                PreferenceType = (int)PreferenceType.DistanceUnit,
                PreferenceName = "kilometer",
                Name = Helpers.Settings.GeneralSettings.DistanceKilometre,
                Name1 = Helpers.Settings.GeneralSettings.DistanceKilometre1,
                IsSelected = true
            };

            // Height units
            var height1Id = Guid.NewGuid();
            // As with distance, only the second height row (inch) is marked selected.
            var height1 = new Preference
            {
                Id = height1Id,
                PreferenceType = (int)PreferenceType.HeightUnit,
                PreferenceName = "cm",
                Name = Helpers.Settings.GeneralSettings.HeightCm,
                Name1 = Helpers.Settings.GeneralSettings.HeightCm1
            };
            var height2Id = Guid.NewGuid();
            var height2 = new Preference
            {
                Id = height2Id,
                PreferenceType = (int)PreferenceType.HeightUnit,
                PreferenceName = "inch",
                Name = Helpers.Settings.GeneralSettings.HeightInch,
                Name1 = Helpers.Settings.GeneralSettings.HeightInch1,
                IsSelected = true,
            };

            // Weight units
            var weight1Id = Guid.NewGuid();
            // pound is left at the model default, and kg is the weight row marked selected.
            var weight1 = new Preference
            {
                Id = weight1Id,
                PreferenceType = (int)PreferenceType.WeightUnit,
                PreferenceName = "pound",
                Name = Helpers.Settings.GeneralSettings.WeightPound,
                Name1 = Helpers.Settings.GeneralSettings.WeightPound1,
            };
            var weight2Id = Guid.NewGuid();
            var weight2 = new Preference
            {
                Id = weight2Id,
                PreferenceType = (int)PreferenceType.WeightUnit,
                PreferenceName = "kg",
                Name = Helpers.Settings.GeneralSettings.WeightKg,
                Name1 = Helpers.Settings.GeneralSettings.WeightKg1,
                IsSelected = true,
            };

            // Currency rows have only a PreferenceName and no display text, and usd is the
            // selected one of the three.
            var currency1 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.Currency,
                PreferenceName = "eur",
                IsSelected = false
            };
            var currency2 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.Currency,
                PreferenceName = "usd",
                IsSelected = true,
            };
            var currency3 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.Currency,
                PreferenceName = "sek",
                IsSelected = false
            };

            // App Theme
            var theme1 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.Theme,
                PreferenceName = "Dark_Theme",
                Name = Helpers.Settings.GeneralSettings.Dark,
                IsSelected = true,
            };
            // Of the two themes only theme1 is marked selected, and both take their Name from
            // GeneralSettings.
            var theme2 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.Theme,
                PreferenceName = "Light_Theme",
                Name = Helpers.Settings.GeneralSettings.Light,
                IsSelected = false
            };

            // RegionFormats
            var region1 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.RegionFormat,
                PreferenceName = "eu",
                IsSelected = false
            };
            // usa is the selected region format, and like currencies the region rows have no Name.
            var region2 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.RegionFormat,
                PreferenceName = "usa",
                IsSelected = true,
            };
            var region3 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.RegionFormat,
                PreferenceName = "en-SE",
                IsSelected = false
            };

            // TimeFormats
            var time1 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.TimeFormat,
                PreferenceName = "12",
                IsSelected = false
            };
            // The "24" row is selected and "12" is not.
            var time2 = new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.TimeFormat,
                PreferenceName = "24",
                IsSelected = true,
            };

            // Save order sets DateAdded order and differs from the order the objects were built
            // in. Fuel-consumption rows come first, then fuel types, fuel units, storage,
            // currency, theme, region, time, and last distance, height and weight. With no clock
            // ties, GetPreferenceByType then returns fuel1, fuel8, fuel12, storage1, currency1,
            // theme1, region1, time1, mile, height1 and weight1 for their types, whether selected
            // or not.
            await SaveNewPreference(fuel1);
            await SaveNewPreference(fuel5);
            await SaveNewPreference(fuel6);
            await SaveNewPreference(fuel8);
            await SaveNewPreference(fuel9);
            await SaveNewPreference(fuel10);
            await SaveNewPreference(fuel12);
            await SaveNewPreference(fuel13);
            await SaveNewPreference(storage1);
            await SaveNewPreference(storage2);
            await SaveNewPreference(currency1);
            await SaveNewPreference(currency2);
            await SaveNewPreference(currency3);
            await SaveNewPreference(theme1);
            await SaveNewPreference(theme2);
            await SaveNewPreference(region1);
            await SaveNewPreference(region2);
            await SaveNewPreference(region3);
            await SaveNewPreference(time1);
            await SaveNewPreference(time2);
            await SaveNewPreference(mile);
            await SaveNewPreference(kmu);
            await SaveNewPreference(height1);
            await SaveNewPreference(height2);
            await SaveNewPreference(weight1);
            await SaveNewPreference(weight2);

            // iCloud sync is off until it is turned on; the intro shows until it is finished
            await SaveNewPreference(new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.CloudKitSync,
                PreferenceName = "cloudKitSync",
                Value = (int)CloudKitSyncValueType.No
            });
            // Both of these rows keep their setting in Value rather than IsSelected, and
            // CloudKitSync starts at the No member of CloudKitSyncValueType.
            await SaveNewPreference(new Preference
            {
                Id = Guid.NewGuid(),
                PreferenceType = (int)PreferenceType.ShowNewUserWalkthru,
                PreferenceName = "showNewUserWalkthru",
                Value = 1
            });

            // Returns 1 whenever the run completes, so callers get no count of rows written.
            return 1;

        }

        /// <summary>
        /// Works as replace-by-Id: it stamps DateAdded, deletes any stored row with the same Id,
        /// then adds pref and commits. The delete commits before the add in a separate save. With
        /// the fresh Guids used when seeding, no row is found and only the add runs.
        /// </summary>
        public async Task SaveNewPreference(Preference pref)
        {
            pref.DateAdded = DateTime.Now;
            var preference = await GetSinglePreference(pref.Id);
            if (preference != null)
            {
                await DeletePreference(preference);
            }

            await EntityDB.Preferences.AddAsync(pref);
            await EntityDB.SaveChangesAsync();
        }

        public async Task<List<Preference>> GetPreferencesList()
        {
            // No filter is applied and rows come oldest DateAdded first, and the include argument
            // is passed as null.
            var list = await GetList(null, item => item.DateAdded, null);
            return list.ToList();
        }

        public async Task<Preference> GetSinglePreference(Guid preferenceId)
        {
            var list = await GetSingle(item => item.Id == preferenceId);
            return list;
        }

        public async Task<Preference> GetPreferenceByType(int prefernceType)
        {
            // Returns the earliest-added row of the type, not the one marked IsSelected, or null
            // when the type has no rows.
            var list = await GetList(item => item.PreferenceType == prefernceType, item => item.DateAdded, null);
            return list.FirstOrDefault();
        }


        #endregion

        #region Helpers

        DatabaseContext EntityDB => _Context;

        /// <summary>
        /// The preferences that the filter takes (all, without one), in the order given.
        /// </summary>
        async Task<IEnumerable<Preference>> GetList(Expression<Func<Preference, bool>> filter, Expression<Func<Preference, DateTime?>> orderBy, string include)
        {
            // A null filter leaves the query unfiltered, but orderBy must not be null because
            // Queryable.OrderBy rejects a null key selector.
            IQueryable<Preference> query = EntityDB.Preferences;
            if (filter != null)
                query = query.Where(filter);

            return await query.OrderBy(orderBy).ToListAsync();
        }

        /// <summary>
        /// Removes the preference, where there is one.
        /// </summary>
        async Task DeletePreference(Preference preference)
        {
            // Null is ignored, so callers may pass a lookup result straight in without checking
            // it.
            if (preference == null)
                return;

            // Each removal commits at once, which is why the reset loop makes one save per deleted
            // row.
            EntityDB.Preferences.Remove(preference);
            await EntityDB.SaveChangesAsync();
        }

        #endregion
    }
}
