/*
 * Data access for EF AppMessage rows: add, update or delete a row, fetch rows by deleted flag or
 * by Guid id, and turn a list of rows into AppMessageItem models.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IAppMessageRepository
    {
        Task Add(AppMessage appMssage);

        /// <summary>
        /// The only synchronous member, with no result; DeleteAsync, by contrast, returns an int.
        /// </summary>
        void UpdateAppMessage(AppMessage appMssage);

        Task<int> DeleteAsync(AppMessage appMssage);

        Task<IEnumerable<AppMessage>> GetAllAsync(bool isDeleted);

        Task<List<AppMessageItem>> GetAllForListAsync(List<AppMessage> appMessages);

        Task<AppMessage> GetAppMessageByIdAsync(Guid id);
    }
}
