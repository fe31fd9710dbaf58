/*
 * Declares the theme operations an agent exposes: reading the current and all AppTheme entities,
 * adding one, switching the current theme by id, applying the global theme, and working with
 * ThemeItem models through a collection factory, a read-only CurrentTheme property and a save
 * call.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IThemeAgent
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<AppTheme> GetCurrentAppThemeAsync();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<AppTheme>> GetThemesAsync();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> AddThemeAsync(AppTheme theme);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateCurrentAppThemeAsync(Guid id);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task ConfigureGlobalApplicationTheme();

        ObservableCollection<ThemeItem> CreateNewThemeCollection();

        ThemeItem CurrentTheme { get; }

        /// <summary>
        /// Returns a string, while AddThemeAsync and UpdateCurrentAppThemeAsync return an int.
        /// </summary>
        Task<string> SaveThemeAsync(ThemeItem theme);
    }
}
