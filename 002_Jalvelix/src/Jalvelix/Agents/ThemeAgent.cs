/*
 * Manages the app's colour themes held in the database and applies the current one to the running
 * Xamarin.Forms application. Each data method opens its own EFRepositoryUnitOfWork, wraps it in a
 * ThemeService and disposes it after one call, so nothing is cached on the agent and every read
 * sees the stored state. Switching a theme means looking it up by Guid and, if it is found,
 * marking it current; ConfigureGlobalApplicationTheme then copies that theme's colours into the
 * application resources. The theme-page members turn themes into ThemeItem objects and block
 * synchronously on the async reads.
 */
using System;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.UoW;
using Jalvelix.IContracts;
using System.Linq;
using System.Collections.Generic;
using Jalvelix.EF.Models;
using System.Collections.ObjectModel;
using Jalvelix.Services;
using Xamarin.Forms;

namespace Jalvelix.Agents
{
    public class ThemeAgent : AgentBase, IThemeAgent
    {
        public ThemeAgent() : base()
        {
        }

        public async Task Initialize()
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                await new ThemeService(uow).InitializeThemes();
            }
        }

        public async Task<AppTheme> SwitchTheme(AppTheme theme)
        {
            // Only the Id of the passed theme is used, and the returned object is the stored
            // record, not the argument.
            return await SwitchTheme(theme.Id);
        }
        public async Task<AppTheme> SwitchTheme(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                var themeService = new ThemeService(uow);

                var appTheme = await themeService.GetAsync(id);

                // An unknown Id changes nothing and yields null, which SaveThemeAsync turns into a
                // null message.
                if (appTheme != null)
                {
                    await themeService.UpdateCurrentAppThemeAsync(appTheme.Id);
                }

                return appTheme;
            }
        }
        public async Task<IEnumerable<AppTheme>> GetThemes()
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new ThemeService(uow).GetThemesAsync();
            }
        }

        public async Task Save(AppTheme theme)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                // The service's result is not passed on, so callers learn of a failure only
                // through an exception.
                var result = await new ThemeService(uow).UpdateAsync(theme);
            }
        }

        #region IThemeAgent

        public async Task<AppTheme> GetCurrentAppThemeAsync()
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new ThemeService(uow).GetCurrentAppThemeAsync();
            }
        }

        public Task<IEnumerable<AppTheme>> GetThemesAsync()
        {
            return GetThemes();
        }

        public async Task<int> AddThemeAsync(AppTheme theme)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new ThemeService(uow).AddThemeAsync(theme);
            }
        }

        public async Task<int> UpdateCurrentAppThemeAsync(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork())
            {
                return await new ThemeService(uow).UpdateCurrentAppThemeAsync(id);
            }
        }

        /// <summary>
        /// Puts the current theme's colours into the application's resources.
        /// </summary>
        public async Task ConfigureGlobalApplicationTheme()
        {
            var theme = await GetCurrentAppThemeAsync();
            if (theme == null)
                return;

            // Color.FromHex parses each stored hex string. Views that read these keys as dynamic
            // resources pick up the new colours without being rebuilt.
            Application.Current.Resources["BackgroundColor"] = Color.FromHex(theme.BackgroundColor);
            Application.Current.Resources["ForegroundColor"] = Color.FromHex(theme.ForegroundColor);
            Application.Current.Resources["FillColor"] = Color.FromHex(theme.FillColor);
        }

        #endregion

        #region Theme page

        /// <summary>
        /// The themes other than the current one, as the theme page lists them.
        /// </summary>
        public ObservableCollection<ThemeItem> CreateNewThemeCollection()
        {
            // GetAwaiter().GetResult() blocks the calling thread until the query finishes and
            // rethrows any exception directly rather than wrapped in an AggregateException.
            var themes = GetThemes().GetAwaiter().GetResult();

            // The current theme is left out of this collection; CurrentTheme exposes it
            // separately.
            return new ObservableCollection<ThemeItem>(themes.Where(t => !t.IsCurrent).Select(ToThemeItem));
        }

        /// <summary>
        /// The current theme.
        /// </summary>
        public ThemeItem CurrentTheme
        {
            get
            {
                // Blocks the same way on every read of the property, and a missing current theme
                // gives null.
                var theme = GetCurrentAppThemeAsync().GetAwaiter().GetResult();
                return theme == null ? null : ToThemeItem(theme);
            }
        }

        /// <summary>
        /// Makes the theme the current one; what the theme page tells the user.
        /// </summary>
        public async Task<string> SaveThemeAsync(ThemeItem theme)
        {
            if (theme == null)
                return null;

            var appTheme = await SwitchTheme(theme.ThemeId);

            // For a theme named Dark, the message is "Dark - " followed by the localized AppTheme
            // resource string.
            return appTheme == null ? null : $"{appTheme.Name} - {Resources.AppResources.AppTheme}";
        }

        /// <summary>
        /// Copies the display fields into a ThemeItem. Colours go through ThemeRepository.ToColor
        /// rather than Color.FromHex, and the fill colour lands in CurrentThemeFillColor.
        /// </summary>
        static ThemeItem ToThemeItem(AppTheme theme)
        {
            return new ThemeItem
            {
                ThemeId = theme.Id,
                Name = theme.Name,
                IsCurrent = theme.IsCurrent,
                IsPremium = theme.IsPremium,
                BackgroundColor = Repositories.ThemeRepository.ToColor(theme.BackgroundColor),
                ForegroundColor = Repositories.ThemeRepository.ToColor(theme.ForegroundColor),
                CurrentThemeFillColor = Repositories.ThemeRepository.ToColor(theme.FillColor),
                LastUpdatedDate = theme.LastUpdatedDate,
            };
        }

        #endregion
    }
}
