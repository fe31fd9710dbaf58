using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Polly;
using Jalvelix.IContracts;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The download's last steps: iCloud's records written into the local database.
    /// </summary>
    public partial class CloudKitSyncViewModel
    {
        #region Process downloaded records

        /// <summary>
        /// Writes iCloud's version of the records that the local database holds already.
        /// </summary>
        private async Task ProcessUpdatable<TItem, TEntity>(ICloudKitSync<TItem, TEntity> service, List<TItem> items)
        {
            // Up to 7 retries after the first try, waiting 2, 4 … 128 seconds. The context's
            // record type is the entity's type name, which the retry logger reads.
            await Policy.Handle<Exception>()
                    .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogUpdateRetryError)
                    .ExecuteAsync(async (Context) => await service.UpdateEntries(items), new Dictionary<string, object> { { "recordType", typeof(TEntity).Name } });
        }

        /// <summary>
        /// Adds the records of iCloud's (entities) that the local database lacks (newItems).
        /// </summary>
        private async Task ProcessInserts<TItem, TEntity>(ICloudKitSync<TItem, TEntity> service, List<TEntity> entities, List<TEntity> newItems)
        {
            // Only newItems are inserted. An exhausted retry throws to the calling download, whose
            // own policy may then rerun the whole download.
            await Policy.Handle<Exception>()
                    .WaitAndRetryAsync(BaseRetryCount, retryAttempt => System.TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), LogInsertRetryError)
                    .ExecuteAsync(async (Context) => await service.InsertEntries(newItems), new Dictionary<string, object> { { "recordType", typeof(TEntity).Name } });
        }

        #endregion
    }
}
