/*
 * Declares storage access to AppTheme entities in two groups: named theme calls such as the
 * current-theme lookup, initialization and a batch add-or-update that returns ThemeItem models,
 * and plain AddAsync, GetByIdAsync, GetAllAsync, UpdateAsync and DeleteAsync calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IThemeRepository
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<AppTheme> GetCurrentAppThemeAsync();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IEnumerable<AppTheme>> GetThemesAsync();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task AddThemeAsync(AppTheme theme);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> UpdateCurrentAppThemeAsync(Guid id);
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> InitializeThemes();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<List<ThemeItem>> AddOrUpdateThemeAsync(List<AppTheme> themes);

        Task AddAsync(AppTheme theme);

        Task<AppTheme> GetByIdAsync(Guid id);

        /// <summary>
        /// isDeleted has no default here, so every caller must pass it.
        /// </summary>
        Task<IEnumerable<AppTheme>> GetAllAsync(bool isDeleted);

        Task UpdateAsync(AppTheme theme);

        Task DeleteAsync(Guid id);

    }
}
