/*
 * Reads app messages and marks them read through the message repository of the unit of work passed
 * to the constructor. Listing loads the entities that match the deleted flag, has the repository
 * turn them into list items and sorts those newest first. Marking a message read looks it up by
 * id, sets its flag and hands it back to the repository.
 */
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Jalvelix.Services
{
    public class AppMessageService: IAppMessageService
    {
        public IRepositoryUnitOfWork _UnitOfWork;
        private IAppMessageCloudKit _AppMessageCloudKit;

        public AppMessageService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }

        /// <summary>
        /// The app's messages, the newest first.
        /// </summary>
        public async Task<List<AppMessageItem>> GetAppMessagesAsync(bool isDeleted = false)
        {
            var appMessages = await _UnitOfWork.AppMessageRepository.GetAllAsync(isDeleted);

            // The entities from the first call go in as a list, and the repository returns the
            // converted AppMessageItem values. Sorting happens on those items in memory, by
            // descending NotificationDate.
            return (await _UnitOfWork.AppMessageRepository.GetAllForListAsync(appMessages.ToList()))
                .OrderByDescending(m => m.NotificationDate)
                .ToList();
        }

        /// <summary>
        /// Marks the message read; the count of messages written.
        /// </summary>
        public async Task<int> MarkAppMessageReadAsync(Guid id)
        {
            var appMessage = await _UnitOfWork.AppMessageRepository.GetAppMessageByIdAsync(id);
            // An unknown id changes nothing and yields 0, so callers can tell a miss from a
            // success by the count.
            if (appMessage == null)
                return 0;

            appMessage.IsRead = true;
            _UnitOfWork.AppMessageRepository.UpdateAppMessage(appMessage);
            return 1;
        }

    }
}
