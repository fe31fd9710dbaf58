/*
 * Stores app color themes with Entity Framework and converts them to and from ThemeItem objects,
 * whose colors are Xamarin.Forms Color values. SetDefaultThemes seeds a fixed set of named themes,
 * adding only the names not yet stored, and InitializeThemes runs it and then reports the count.
 * Reads go through GetAllAsNoTrackingEntities or the GetSingle lookup behind FirstOrDefault.
 * Writes go through AddTheme, AddThemeAsync and UpdateThemeItem, and each of these saves the
 * context at once, so a batch call makes one save per theme. ToColor turns stored color strings
 * into Color, and ToHex turns them back when items are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace Jalvelix.Repositories
{
    public class ThemeRepository : EntityRepositoryBase<AppTheme, DatabaseContext>, IThemeRepository
    {
        #region Constants

        /// <summary>
        /// Each theme is a name paired with its background color string. SetDefaultThemes matches
        /// stored themes by these exact names, so renaming a constant adds a second theme instead
        /// of renaming the stored row.
        /// </summary>
        const string Dark = "DARK";

        const string DarkThemeColor = "#2d2d39";

        const string Platinum = "PLATINUM";

        const string PlatinumThemeColor = "#EFEFF4";

        const string PinkCadillac = "PINK CADILLAC";

        const string PinkCadillacThemeColor = "#E38AAE";

        const string Eggplant = "EGGPLANT";

        const string EggplantThemeColor = "8B668B";

        const string SaharaDesert = "SAHARA DESERT";

        const string SaharaDesertThemeColor = "edd3c4";

        const string MilitaryGreen = "MILITARY GREEN";

        const string MilitaryGreenThemeColor = "#8ea47a";

        const string Coffee = "COFFEE";

        const string CoffeeThemeColor = "#6F4E37";

        const string DarkSophisticated = "DARK SOPHISTICATED";

        const string DarkSophisticatedThemeColor = "4d4770";

        const string Skye = "SKYE";

        const string SkyeThemeColor = "#7093DB";

        #endregion

        public ThemeRepository(DatabaseContext context) : base(context)
        {
        }

        /// <summary>
        /// Each default is looked up by name and added only when missing, so repeated calls add
        /// nothing. Existing rows, including their IsCurrent flag, are left as they are. The
        /// arguments are background, foreground and fill, in that order, and each add saves on its
        /// own.
        /// </summary>
        public async Task SetDefaultThemes()
        {
            AppTheme darkTheme = await GetByName(Dark);
            if (darkTheme == null)
            {
                // Only the dark theme is created as current, so on an empty table it becomes the
                // selected theme.
                await AddTheme(Dark, true, DarkThemeColor, "White", "White");
            }

            AppTheme platinumTheme = await GetByName(Platinum);
            if (platinumTheme == null)
            {
                await AddTheme(Platinum, false, PlatinumThemeColor, "Black", "Black");
            }

            AppTheme pinkCadillacTheme = await GetByName(PinkCadillac);
            if (pinkCadillacTheme == null)
            {
                // The trailing true marks the theme premium. Calls without it fall back to the
                // non-premium default.
                await AddTheme(PinkCadillac, false, PinkCadillacThemeColor, "White", "White", true);
            }

            AppTheme eggplantTheme = await GetByName(Eggplant);
            if (eggplantTheme == null)
            {
                await AddTheme(Eggplant, false, EggplantThemeColor, "White", "White", true);
            }

            AppTheme saharaDesertTheme = await GetByName(SaharaDesert);
            if (saharaDesertTheme == null)
            {
                await AddTheme(SaharaDesert, false, SaharaDesertThemeColor, "Black", "Black", true);
            }

            AppTheme militaryGreenTheme = await GetByName(MilitaryGreen);
            if (militaryGreenTheme == null)
            {
                await AddTheme(MilitaryGreen, false, MilitaryGreenThemeColor, "Black", "Black");
            }

            AppTheme coffeeTheme = await GetByName(Coffee);
            if (coffeeTheme == null)
            {
                await AddTheme(Coffee, false, CoffeeThemeColor, "White", "White");
            }

            AppTheme darkSophisticatedTheme = await GetByName(DarkSophisticated);
            if (darkSophisticatedTheme == null)
            {
                await AddTheme(DarkSophisticated, false, DarkSophisticatedThemeColor, "White", "White");
            }

            AppTheme skyTheme = await GetByName(Skye);
            if (skyTheme == null)
            {
                await AddTheme(Skye, false, SkyeThemeColor, "White", "White", true);
            }
        }

        /// <summary>
        /// Builds one ThemeItem per stored theme from an untracked read and parses each stored
        /// color string with ToColor. An empty table gives an empty list.
        /// </summary>
        public async Task<List<ThemeItem>> GetAll()
        {
            List<ThemeItem> themeItems = new List<ThemeItem>();
            List<AppTheme> themes = await GetAllAsNoTrackingEntities();

            foreach (AppTheme theme in themes)
            {
                ThemeItem themeItem = new ThemeItem();
                themeItem.IsCurrent = theme.IsCurrent;
                themeItem.ThemeId = theme.Id;
                themeItem.Name = theme.Name;
                themeItem.ForegroundColor = ToColor(theme.ForegroundColor);
                themeItem.BackgroundColor = ToColor(theme.BackgroundColor);
                themeItem.CurrentThemeFillColor = ToColor(theme.FillColor);
                themeItem.IsPremium = theme.IsPremium;

                themeItems.Add(themeItem);
            }

            return themeItems;
        }

        /// <summary>
        /// Writes each item back by ThemeId after converting its Color values to hex strings with
        /// ToHex. It returns the sum of the row counts from the separate saves, one per item. Every
        /// ThemeId is expected to match a stored theme, because UpdateThemeItem sets fields on
        /// whatever it finds.
        /// </summary>
        public async Task<int> UpdateThemeItems(List<ThemeItem> themeItems)
        {
            int updated = 0;

            foreach (ThemeItem themeItem in themeItems)
            {
                updated += await UpdateThemeItem(themeItem.ThemeId, themeItem.Name, themeItem.IsCurrent, themeItem.BackgroundColor.ToHex(), themeItem.ForegroundColor.ToHex(), themeItem.CurrentThemeFillColor.ToHex(), themeItem.IsPremium);
            }

            return updated;
        }

        public async Task<List<AppTheme>> GetAllAsNoTrackingEntities()
        {
            var allItems = await this.EntityContext.AppThemes.AsNoTracking().ToListAsync();

            return allItems;
        }

        /// <summary>
        /// Loads the whole table, then filters in memory and keeps only themes whose IsPremium is
        /// false. The returned query is deferred over the loaded list.
        /// </summary>
        public async Task<IEnumerable<AppTheme>> GetAllNonDefault()
        {
            var themes = await this.EntityContext.AppThemes.AsNoTracking().ToListAsync();

            var defaultThemes = from recordMeasurement in themes where !recordMeasurement.IsPremium select recordMeasurement;

            return defaultThemes;
        }

        #region IThemeRepository

        public async Task<AppTheme> GetCurrentAppThemeAsync()
        {
            return await FirstOrDefault(x => x.IsCurrent);
        }

        public async Task<IEnumerable<AppTheme>> GetThemesAsync()
        {
            return await GetAllAsNoTrackingEntities();
        }

        public async Task AddThemeAsync(AppTheme theme)
        {
            await EntityContext.AppThemes.AddAsync(theme);
            await EntityContext.SaveChangesAsync();
        }

        /// <summary>
        /// Makes the theme of the Id the current one, and the others not; the rows written.
        /// </summary>
        public async Task<int> UpdateCurrentAppThemeAsync(Guid id)
        {
            // Loads every theme as tracked so the changed flags get written. With nine themes,
            // moving current from one theme to another changes two rows and the save returns 2. An
            // Id that matches none clears the flag everywhere.
            foreach (AppTheme theme in await EntityContext.AppThemes.ToListAsync())
                theme.IsCurrent = theme.Id == id;

            return await EntityContext.SaveChangesAsync();
        }

        /// <summary>
        /// Adds the default themes that are missing; the count of themes.
        /// </summary>
        public async Task<int> InitializeThemes()
        {
            // On a fresh table the nine defaults are added, so the count is 9. Themes added by
            // other calls raise it.
            await SetDefaultThemes();
            return await EntityContext.AppThemes.CountAsync();
        }

        /// <summary>
        /// Adds the themes that are new and updates the others, by Id; the themes as items.
        /// </summary>
        public async Task<List<ThemeItem>> AddOrUpdateThemeAsync(List<AppTheme> themes)
        {
            // Each add or update saves separately, so a failure partway leaves the earlier themes
            // already saved. The result lists every stored theme, not just the ones passed in.
            foreach (AppTheme theme in themes)
            {
                if (await GetByThemeId(theme.Id) == null)
                    await AddThemeAsync(theme);
                else
                    await UpdateAsync(theme);
            }

            return await GetAll();
        }

        #endregion

        #region Themes

        public async Task AddAsync(AppTheme theme)
        {
            await AddThemeAsync(theme);
        }

        public async Task<AppTheme> GetByIdAsync(Guid id)
        {
            return await GetByThemeId(id);
        }

        /// <summary>
        /// The themes; a theme is never marked deleted, so all of them.
        /// </summary>
        public async Task<IEnumerable<AppTheme>> GetAllAsync(bool isDeleted)
        {
            return await GetAllAsNoTrackingEntities();
        }

        public async Task UpdateAsync(AppTheme theme)
        {
            // Copies the theme's fields onto the stored row with the same Id and saves, instead of
            // attaching the passed instance.
            await UpdateThemeItem(theme.Id, theme.Name, theme.IsCurrent, theme.BackgroundColor, theme.ForegroundColor, theme.FillColor, theme.IsPremium);
        }

        public async Task DeleteAsync(Guid id)
        {
            // Looks the theme up by Id and passes the result, even when nothing matched, to the
            // DeleteAsync overload that takes an AppTheme.
            await DeleteAsync(await GetByThemeId(id));
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Short name for the context held in _Context, used for all direct set access in this
        /// class.
        /// </summary>
        DatabaseContext EntityContext => _Context;

        /// <summary>
        /// Tries ColorTypeConverter first, which accepts color names such as "White". If the
        /// converter throws InvalidOperationException, the string is parsed as hex by
        /// Color.FromHex. Any other exception reaches the caller.
        /// </summary>
        internal static Color ToColor(string value)
        {
            try
            {
                return (Color)new ColorTypeConverter().ConvertFromInvariantString(value);
            }
            catch (InvalidOperationException)
            {
                return Color.FromHex(value);
            }
        }

        async Task<AppTheme> FirstOrDefault(Expression<Func<AppTheme, bool>> predicate)
        {
            return await GetSingle(predicate);
        }

        /// <summary>
        /// Builds a theme from the arguments and saves it immediately, so each seeded theme is
        /// written in its own save.
        /// </summary>
        async Task AddTheme(string name, bool isCurrent, string backgroundColor, string foregroundColor, string fillcolor, bool isPremium = false)
        {
            AppTheme theme = new AppTheme()
            {
                Name = name,
                IsCurrent = isCurrent,
                ForegroundColor = foregroundColor,
                BackgroundColor = backgroundColor,
                FillColor = fillcolor,
                IsPremium = isPremium
            };

            var result = await EntityContext.AppThemes.AddAsync(theme);
            await EntityContext.SaveChangesAsync();
        }

        /// <summary>
        /// Overwrites every stored field of the theme found by Id, then returns the number that
        /// SaveChangesAsync reports.
        /// </summary>
        async Task<int> UpdateThemeItem(Guid id, string name, bool isCurrent, string backgroundColor, string foregroundColor, string fillcolor, bool isPremium)
        {
            AppTheme theme = await GetByThemeId(id);
            theme.Name = name;
            theme.IsCurrent = isCurrent;
            theme.ForegroundColor = foregroundColor;
            theme.BackgroundColor = backgroundColor;
            theme.FillColor = fillcolor;
            theme.IsPremium = isPremium;

            var updated = await EntityContext.SaveChangesAsync();
            return updated;
        }

        /// <summary>
        /// Matching by name is how SetDefaultThemes tells whether a default is already present.
        /// </summary>
        async Task<AppTheme> GetByName(string name)
        {
            return await this.FirstOrDefault(x => x.Name == name);
        }

        async Task<AppTheme> GetByThemeId(Guid id)
        {
            return await this.FirstOrDefault(x => x.Id == id);
        }
        #endregion
    }
}
