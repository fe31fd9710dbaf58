using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    /// <summary>
    /// The IAppMessageAgent members: the app's messages, which the iCloud sync check stores, and their read state.
    /// </summary>
    public partial class AppMessageAgent
    {
        public async Task<List<AppMessageItem>> GetAppMessages(bool isDeleted = false)
        {
            using var uow = new EFRepositoryUnitOfWork();

            return await new AppMessageService(uow).GetAppMessagesAsync(isDeleted);
        }

        public async Task<int> MarkAppMessageRead(Guid id)
        {
            using var uow = new EFRepositoryUnitOfWork();

            return await new AppMessageService(uow).MarkAppMessageReadAsync(id);
        }
    }
}
