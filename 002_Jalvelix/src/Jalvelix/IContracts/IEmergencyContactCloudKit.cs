/*
 * iCloud sync for emergency contacts: it inherits the ICloudKitSync members with
 * EmergencyContactItem as the item type and EmergencyContact as the EF entity, and adds fetching
 * rows to send, updating their transmitted status, and a search by parameters.
 */
using Jalvelix.Models;
using Jalvelix.EF.Models;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace Jalvelix.IContracts
{
    public interface IEmergencyContactCloudKit : ICloudKitSync<EmergencyContactItem, EmergencyContact>
    {
        Task<List<EmergencyContact>> GetForTransmission();

        Task UpdateTransmittedStatus(List<EmergencyContact> contacts);

        /// <summary>
        /// Selects EF rows by an EmergencyContactSearchParameters object, not by a delegate.
        /// </summary>
        Task<List<EmergencyContact>> GetData(EmergencyContactSearchParameters searchParameters);
    }
}
