/*
 * Partial Xamarin.Forms value converter, StringCaseConverter, with a constructor that sets
 * nothing.
 */
using System;
using Xamarin.Forms;

namespace Jalvelix.Converter
{
    public partial class StringCaseConverter : IValueConverter
    {
        public StringCaseConverter()
        {
        }
    }
}
