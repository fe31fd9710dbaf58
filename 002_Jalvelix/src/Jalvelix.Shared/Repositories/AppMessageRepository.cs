/*
 * Stores and reads app messages through the database context that the base repository casts and
 * holds. Adding, updating and hard deleting each end by saving the context. Reads filter on the
 * IsDeleted flag and copy a fixed set of columns into new message objects. GetAllForListAsync then
 * copies those objects again into list items.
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

namespace Jalvelix.Repositories
{
    public class AppMessageRepository : EntityRepositoryBase<AppMessage, DatabaseContext>, IAppMessageRepository
    {
        public AppMessageRepository(object context) : base(context)
        {
        }

        /// <summary>
        /// Declared with new, so it hides the base Add rather than overriding it; a call made
        /// through a base-class reference reaches the base version instead.
        /// </summary>
        public new async Task Add(AppMessage appMssage)
        {
            await _Context.AppMessages.AddAsync(appMssage);
            _Context.SaveChanges();
        }

        public void UpdateAppMessage(AppMessage appMssage)
        {
            // First throws when no row has this Id; SetValues then copies the given object's
            // property values onto the tracked row, so the save writes only the values that
            // differ.
            var entry = _Context.AppMessages.First(c => c.Id == appMssage.Id);
            _Context.Entry(entry).CurrentValues.SetValues(appMssage);
            _Context.SaveChanges();
        }

        public new async Task<int> DeleteAsync(AppMessage appMssage)
        {
            return await base.DeleteAsync(appMssage);
        }

        public async Task<IEnumerable<AppMessage>> GetAllAsync(bool isDeleted)
        {
            // Only the listed columns are copied, so any other property of the returned messages
            // keeps its default; results come sorted by message text.
            var appMessages = await _Context.AppMessages
                .Where(ec => ec.IsDeleted == isDeleted)
                .Select(m => new AppMessage
                {
                    Id = m.Id,
                    Title = m.Title,
                    Message = m.Message,
                    IsNotify = m.IsNotify,
                    IsRead = m.IsRead,
                    IsDeleted = m.IsDeleted,
                    NotificationDate = m.NotificationDate,
                    ContentType = m.ContentType
                })
                .OrderBy(m => m.Message)
                .ToListAsync();
            return appMessages;
        }

        public async Task<List<AppMessageItem>> GetAllForListAsync(List<AppMessage> appMessages)
        {
            // A null list gives null, while an empty list gives an empty list.
            if (appMessages == null)
                return null;
            var items = new List<AppMessageItem>();
            foreach (var item in appMessages)
            {
                var appMsg = new AppMessageItem
                {
                    Id = item.Id,
                    Title = item.Title,
                    Message = item.Message,
                    IsNotify = item.IsNotify,
                    IsRead = item.IsRead,
                    IsDeleted = item.IsDeleted,
                    NotificationDate = item.NotificationDate,
                    ContentType = item.ContentType
                };
                items.Add(appMsg);
            }

            return items;
        }

        public async Task<AppMessage> GetAppMessageByIdAsync(Guid id)
        {
            var db = _Context;

            return await db.AppMessages
                .FirstOrDefaultAsync(c => c.Id == id);
        }
    }
}
