using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;

namespace Jalvelix.Repositories
{
    public class AppMessageRepository : EntityRepositoryBase<AppMessage, DatabaseContext>, IAppMessageRepository
    {
        public AppMessageRepository(object context) : base(context)
        {
        }

        public new async Task Add(AppMessage appMssage)
        {
            _Context.Entry(appMssage.LanguageCode).State = EntityState.Unchanged;
            _Context.Entry(appMssage.Language).State = EntityState.Unchanged;
            await _Context.AppMessages.AddAsync(appMssage);
            _Context.SaveChanges();
        }

        public void UpdateAppMessage(AppMessage appMssage)
        {
            var entry = _Context.AppMessages.First(c => c.Id == appMssage.Id);
            _Context.Entry(entry.LanguageCode).State = EntityState.Unchanged;
            _Context.Entry(entry.Language).State = EntityState.Unchanged;
            _Context.SaveChanges();
        }

        public new async Task<int> DeleteAsync(AppMessage appMssage)
        {
            _Context.Entry(appMssage.LanguageCode).State = EntityState.Unchanged;
            _Context.Entry(appMssage.Language).State = EntityState.Unchanged;
            return await base.DeleteAsync(appMssage);
        }

        public async Task<IEnumerable<AppMessage>> GetAllAsync(bool isDeleted)
        {
            var appMessages = await _Context.AppMessages
                .Include(m => m.LanguageCode)
                .Include(m => m.Language)
                .Where(ec => ec.IsDeleted == isDeleted)
                .Select(m => new AppMessage
                {
                    Id = m.Id,
                    LanguageCode = m.LanguageCode,
                    Message = m.Message,
                    LanguageId = m.LanguageId,
                    Language = m.Language,
                    IsDeleted = m.IsDeleted,
                    CreatedOn = m.CreatedOn,
                    ModifiedOn = m.ModifiedOn
                })
                .OrderBy(m => m.Message)
                .ToListAsync();
            return appMessages;
        }

        public async Task<List<AppMessageItem>> GetAllForListAsync(List<AppMessage> appMessages)
        {
            string[] cultures = { "fi", "sv", "en" };
            if (appMessages == null)
                return null;
            var items = new List<AppMessageItem>();
            foreach (var item in appMessages)
            {
                var appMsg = new AppMessageItem
                {
                    Id = item.Id,
                    LanguageCode = item.LanguageCode,
                    LanguageCodeName = item.LanguageCode.Names
                    .Where(l => cultures.Contains(l.Culture) && l.IsDeleted == false)
                    .OrderBy(l => l.Name)
                    .First().Name,
                    Message = item.Message,
                    LanguageId = item.LanguageId,
                    Language = item.Language,
                    LanguageName = item.Language.Names
                    .Where(l => cultures.Contains(l.Culture) && l.IsDeleted == false)
                    .OrderBy(l => l.Name)
                    .First().Name,
                    IsDeleted = item.IsDeleted,
                    CreatedOn = item.CreatedOn,
                    ModifiedOn = item.ModifiedOn,
                    Swedish = (await _Context.AppMessageNames.Where(l => l.AppMessage == item && l.Culture == "sv" && l.IsDeleted == false).FirstOrDefaultAsync())?.Name,
                    Finnish = (await _Context.AppMessageNames.Where(l => l.AppMessage == item && l.Culture == "fi" && l.IsDeleted == false).FirstOrDefaultAsync())?.Name,
                    English = (await _Context.AppMessageNames.Where(l => l.AppMessage == item && l.Culture == "en" && l.IsDeleted == false).FirstOrDefaultAsync())?.Name
                };
                items.Add(appMsg);
            }

            return items;
        }

        public async Task<AppMessage> GetAppMessageByIdAsync(int id)
        {
            var db = _Context;

            return await db.AppMessages
                .Include(l => l.LanguageCode)
                .Include(l => l.Language)
                .FirstOrDefaultAsync(c => c.Id == id);
        }
    }
}
