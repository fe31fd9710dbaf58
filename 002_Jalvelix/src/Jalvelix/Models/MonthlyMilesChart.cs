using System.Collections.Generic;
using System.Linq;
using Syncfusion.SfChart.XForms;

namespace Jalvelix.Models
{
    /// <summary>
    /// The chart of a vehicle's trips by month: the trips, and one point for each month with the miles of its trips.
    /// </summary>
    public class MonthlyMilesChart
    {
        public MonthlyMilesChart(IEnumerable<MileageItem> trips)
        {
            // The sequence is read once. A null one throws, and an empty one gives two empty
            // lists.
            MonthlyMilesActiveItems = trips.ToList();
            // One point per month, oldest first, keyed by Stamp, the first day of the trip's month
            // at midnight. Trips of 12.5 and 7.5 miles in the same month give one point of 20. A
            // point's Id and VehicleId stay at their defaults.
            MonthlyMilesDisplayItems = MonthlyMilesActiveItems
                .GroupBy(t => t.Stamp)
                .OrderBy(g => g.Key)
                .Select(g => new MileageItem { CreatedDate = g.Key, RouteValue = g.Sum(t => t.RouteValue) })
                .ToList();
        }

        public bool IsSpinnerLoading { get; set; }

        public bool IsSpinnerLoaded { get; set; }

        public List<MileageItem> MonthlyMilesActiveItems { get; }

        public List<MileageItem> MonthlyMilesDisplayItems { get; }

        public SfChart MilageChart { get; } = new SfChart();
    }
}
