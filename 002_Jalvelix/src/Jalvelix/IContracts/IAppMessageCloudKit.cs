/*
 * Moves app messages between the local database and iCloud: it counts and fetches the EF
 * AppMessage rows still to send, adds AppMessageItem records, and updates the transmitted status
 * of a list of rows.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    /// <summary>
    /// Unlike IEmergencyContactCloudKit, it does not extend ICloudKitSync, though it declares the
    /// same GetUntransmittedCount and AddEntries signatures.
    /// </summary>
    public interface IAppMessageCloudKit
    {
        Task<int> GetUntransmittedCount();

        Task<List<AppMessage>> GetForTransmission();

        Task AddItems(List<AppMessageItem> items);

        Task AddEntries(List<AppMessageItem> items, string recordType);

        Task UpdateTransmittedStatus(List<AppMessage> appMessages);
    }
}
