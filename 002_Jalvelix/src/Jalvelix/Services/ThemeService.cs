/*
 * Manages app themes over the injected unit of work in two ways. Plain add, get, update and delete
 * go through the generic Themes repository, and add, update and delete are each followed by a
 * save. Current-theme lookup, listing, switching and initialization are passed to ThemeRepository,
 * and its results are returned as they are, with no save here. AddThemeAsync is AddAsync under
 * another name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;

namespace Jalvelix.Services
{
    public class ThemeService: IThemeService
    {
    

        public IRepositoryUnitOfWork _UnitOfWork;

        public ThemeService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        public async Task<int> AddAsync(AppTheme theme)
        {
            await _UnitOfWork.Themes.AddAsync(theme);
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<AppTheme> GetAsync(Guid id)
        {
            return await _UnitOfWork.Themes.GetByIdAsync(id);
        }

        public async Task<IEnumerable<AppTheme>> GetAllAsync(bool isDeleted)
        {
            return await _UnitOfWork.Themes.GetAllAsync(isDeleted);
        }

        public async Task<int> UpdateAsync(AppTheme theme)
        {
            var res = await _UnitOfWork.Themes.GetByIdAsync(theme.Id);
            // The theme passed in is what gets written, and the save that follows persists it.
            await _UnitOfWork.Themes.UpdateAsync(theme);
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<int> DeleteAsync(Guid id)
        {
            await _UnitOfWork.Themes.DeleteAsync(id);
            return await _UnitOfWork.SaveChangesAsync();
        }

        public async Task<AppTheme> GetCurrentAppThemeAsync()
        {
            return await _UnitOfWork.ThemeRepository.GetCurrentAppThemeAsync();
        }

        public async Task<IEnumerable<AppTheme>> GetThemesAsync()
        {
            return await _UnitOfWork.ThemeRepository.GetThemesAsync();
        }

        public async Task<int> AddThemeAsync(AppTheme theme)
        {
            return await AddAsync(theme);
        }

        public async Task<int> UpdateCurrentAppThemeAsync(Guid id)
        {
            // Returns the repository's result directly; any save this needs happens there.
            return await _UnitOfWork.ThemeRepository.UpdateCurrentAppThemeAsync(id);
        }

        public async Task<int> InitializeThemes()
        {
            return await _UnitOfWork.ThemeRepository.InitializeThemes();
        }
    }
}
