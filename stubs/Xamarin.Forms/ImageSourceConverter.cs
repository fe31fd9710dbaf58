// Stand-in for Xamarin.Forms' ImageSourceConverter (not served here): the name or path of a file, given for an
// image's source, is that file.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Xamarin.Forms
{
    public sealed class ImageSourceConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => ImageSource.FromFile((string)value);
    }
}
