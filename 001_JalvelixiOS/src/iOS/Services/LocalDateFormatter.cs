using System;
using System.Globalization;
using Foundation;
using Jalvelix.iOS.Services;
using Jalvelix.IContracts;
using Xamarin.Forms;
using Jalvelix.ViewModels;

[assembly: Dependency(typeof(LocalDateFormatter))]

namespace Jalvelix.iOS.Services
{
    public class LocalDateFormatter : ILocalDateFormatter
    {
        /// <summary>
        /// The date as the user's language writes it, with the time where it is asked for.
        /// </summary>
        public string GetLocaleDate(DateTime date, bool needsTime)
        {
            // "g" gives the short date with short time and "d" the short date alone, both in the
            // current culture's pattern.
            return date.ToString(needsTime ? "g" : "d", CultureInfo.CurrentCulture);
        }

        public string GetLocaleYear(DateTime date)
        {
            // Uses the culture's calendar, so a culture whose default calendar is not Gregorian
            // can give a different year number.
            return date.ToString("yyyy", CultureInfo.CurrentCulture);
        }
    }
}
