using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Enums;
using Jalvelix.Models;
using Jalvelix.Specification.Business;

namespace Jalvelix.ViewModels
{
    public partial class ScheduledServiceViewModel
    {
        /// <summary>
        /// Shows the scheduled services of the vehicle (of every vehicle when none is chosen) that the filters let
        /// through (past due, upcoming, completed), and the past-due count.
        /// </summary>
        async Task LoadServiceAsync(int filterType)
        {
            var services = await _ServiceAgent.GetScheduledServicesAsync(new ScheduledServiceSearchSpecification(Vehicle?.Id, (int)ServiceFilterType.All));
            var items = services.Select(s => new ScheduledServiceItem(s))
                .Where(s => s.IsCompleted ? IsShowCompleted : s.IsPastDue ? IsShowPastDue : IsShowUpcoming)
                .ToList();

            ServiceBag.ReplaceRange(items);
            NoRecordsFound = ServiceBag.Count == 0;
            IsEnabled = true;
            ConfigurePastDueIndicator();
        }
    }
}
