using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvelix.Utilities.Helper
{
    /// <summary>
    /// The month of a date as the expense page shows it, and the key it filters a month by.
    /// </summary>
    public static class DateFormating
    {
        public static string YearFilterRemoverString(DateTime date)
        {
            return date.ToString("MMMM");
        }

        public static string MonthFilterString(DateTime date)
        {
            return date.ToString("yyyy-MM", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A number to one decimal place.
    /// </summary>
    public static class StringToDecimalPlace1
    {
        public static double Convert(string value)
        {
            return Math.Round(double.Parse(value), 1);
        }

        /// <summary>
        /// The number cut to one decimal place, as text.
        /// </summary>
        public static string TruncateToDecimalPlace(string value)
        {
            return (Math.Truncate(double.Parse(value) * 10) / 10).ToString();
        }
    }

    public static class ImagePathHelper
    {
        public static ImageSource ImagePath(string fileName)
        {
            return ImageSource.FromFile(fileName);
        }
    }
}
