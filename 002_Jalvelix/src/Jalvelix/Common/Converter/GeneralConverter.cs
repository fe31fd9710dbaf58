/*
 * ValueConverter nests a partial generic IValueConverter, ValueConverterImpl, built from a forward
 * function from TSource to TDestination and a back function for the reverse.
 */
using System;
using Xamarin.Forms;

namespace Jalvelix.Converters
{
    public partial class ValueConverter
    {
        public ValueConverter()
        {
        }

        partial class ValueConverterImpl<TSource, TDestination> : IValueConverter
        {
            /// <summary>
            /// Forward function; _backConverter below holds the reverse mapping, and the
            /// constructor stores both.
            /// </summary>
            private Func<TSource, TDestination> _converter;
            private Func<TDestination, TSource> _backConverter;

            public ValueConverterImpl(Func<TSource, TDestination> converter, Func<TDestination, TSource> backConverter)
            {
                _converter = converter;
                _backConverter = backConverter;
            }
        }
    }
}
