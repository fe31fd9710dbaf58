/*
 * Contract that PushMessagesPage.RenderPage resolves from ServiceContainer to read the app's
 * messages and to mark one as read.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IAppMessageAgent
    {
        /// <summary>
        /// Callers that omit the flag, as RenderPage does, pass false.
        /// </summary>
        Task<List<AppMessageItem>> GetAppMessages(bool isDeleted = false);

        Task<int> MarkAppMessageRead(Guid id);
    }
}
