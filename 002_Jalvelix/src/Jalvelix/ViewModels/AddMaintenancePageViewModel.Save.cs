using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvelix.ViewModels
{
    public partial class AddMaintenancePageViewModel
    {
        /// <summary>
        /// Whether the documents attached on the documents page are the maintenance's now.
        /// </summary>
        async Task<bool> ROUAddSupportDocumentWithMaintenanceMedia(List<Guid> supportingDocumentsIds)
        {
            // Reloads the maintenance. This is true only if every id is among its documents; an
            // empty id list gives true whenever the maintenance is found.
            var maintenance = await _MaintenanceAgent.GetMaintenanceByIdAsync(Maintenance.Id);
            return maintenance != null && supportingDocumentsIds.All(id => maintenance.SuppotingDocuments.Any(d => d.Id == id));
        }
    }
}
