using Jalvelix.Models;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// The periods of the dashboard's filters and the text of their preference values: a filter preference's
    /// value is the number of its period.
    /// </summary>
    public static class PreferenceHelper
    {
        /// <summary>
        /// Preference values store these numbers as text, so changing one changes what saved
        /// filters mean.
        /// </summary>
        public const int Weekly = 1;
        public const int Monthly = 2;
        public const int Quarterly = 3;
        public const int Yearly = 4;
        public const int MostFrequent = 5;
        public const int Advance = 6;
        public const int CalendarDate = 7;

        /// <summary>
        /// The dashboard's categories as its filters name them.
        /// </summary>
        public enum PreferenceType
        {
            /// <summary>
            /// This nested enum hides Enums.PreferenceType inside the class, hence the full name.
            /// </summary>
            ParkingAmount = Enums.PreferenceType.VehicleParkingFilter
        }

        /// <summary>
        /// The preference value of a filter of the period.
        /// </summary>
        public static string GetPreferenceValue(int period)
        {
            // Quarterly (3) gives "3".
            return period.ToString();
        }

        /// <summary>
        /// A setting of the filter of the period, by its key (the calendar filter's "DateRange": from|to); this app
        /// keeps none, so it is empty.
        /// </summary>
        public static string GetPreferenceValue(int period, string key)
        {
            // The key is not read.
            return string.Empty;
        }

        /// <summary>
        /// The filter that a preference value names: its period and the period's description.
        /// </summary>
        public static ReportFilterItem ParsePreferenceValue(string value)
        {
            // Text that is not a number, null included, gives period 0 with an empty description;
            // "9" gives 9, also with an empty one.
            int.TryParse(value, out int period);

            return new ReportFilterItem
            {
                Number = period,
                Description = period switch
                {
                    Weekly => "This week",
                    Monthly => "This month",
                    Quarterly => "This quarter",
                    Yearly => "This year",
                    MostFrequent => "Most frequent",
                    Advance => "All",
                    CalendarDate => "Calendar",
                    _ => string.Empty
                }
            };
        }
    }
}
