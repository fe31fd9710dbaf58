/*
 * Async counterpart of IAppMessageAgent: the same two operations, with the same parameters and
 * results, named with an Async suffix.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IAppMessageService
    {
        Task<List<AppMessageItem>> GetAppMessagesAsync(bool isDeleted = false);

        Task<int> MarkAppMessageReadAsync(Guid id);
    }
}
