using System;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// The dashboard's weeks.
    /// </summary>
    public static class DateExtensions
    {
        /// <summary>
        /// The first day (at midnight) of the week of the date, the week starting on the day given.
        /// </summary>
        public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            int days = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            return date.Date.AddDays(-days);
        }
    }
}
