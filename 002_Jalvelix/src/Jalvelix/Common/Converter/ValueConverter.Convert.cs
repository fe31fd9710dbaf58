using System;
using System.Globalization;

namespace Jalvelix.Converters
{
    public partial class ValueConverter
    {
        /// <summary>
        /// A value converted by the functions it was made with, one each way.
        /// </summary>
        partial class ValueConverterImpl<TSource, TDestination>
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return _converter((TSource)value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return _backConverter((TDestination)value);
            }
        }
    }
}
