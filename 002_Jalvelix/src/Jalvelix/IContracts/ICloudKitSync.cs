using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvelix.IContracts
{
    /// <summary>
    /// What the iCloud sync (CloudKitSyncViewModel) asks of each CloudKit class: the count of the local records
    /// not sent yet, sending records to iCloud, the records iCloud holds, and writing those into the local database.
    /// </summary>
    public interface ICloudKitSync<TItem, TEntity>
    {
        Task<int> GetUntransmittedCount();

        /// <summary>
        /// recordType is iCloud's name for the kind of record being sent.
        /// </summary>
        Task AddEntries(List<TItem> items, string recordType);

        /// <summary>
        /// Gives items, while InsertEntries takes entities, so new records become TEntity in
        /// between; UpdateEntries takes the items as they are.
        /// </summary>
        Task<List<TItem>> getNewItemsFromCloudkit(string recordType);

        /// <summary>
        /// Writes iCloud's version of the records that the local database holds (the sync's ProcessUpdatable).
        /// </summary>
        Task UpdateEntries(List<TItem> items);

        /// <summary>
        /// Adds iCloud's records that the local database lacks (the sync's ProcessInserts).
        /// </summary>
        Task InsertEntries(List<TEntity> entities);
    }
}
