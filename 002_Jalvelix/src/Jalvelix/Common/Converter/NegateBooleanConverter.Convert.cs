/*
 * Inverts a bound flag both ways, so ConvertBack answers exactly as Convert does.
 */
using System;
using System.Globalization;

namespace Jalvelix.Converters
{
    /// <summary>
    /// A flag shown as its opposite, both ways.
    /// </summary>
    public partial class NegateBooleanConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not a bool counts as false, so it converts to true.
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }
    }
}
