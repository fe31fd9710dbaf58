using System;
using System.Globalization;

namespace Jalvelix.Converter
{
    /// <summary>
    /// A text in capitals, or in small letters where the parameter is "Lower"; the text comes back as it is.
    /// </summary>
    public partial class StringCaseConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (text == null)
                return null;
            return string.Equals(parameter as string, "Lower", StringComparison.OrdinalIgnoreCase) ? text.ToLower(culture) : text.ToUpper(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
