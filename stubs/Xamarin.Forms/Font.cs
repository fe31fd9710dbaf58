// Stand-in for Xamarin.Forms (not served here): a font, the system's at a size.
namespace Xamarin.Forms
{
    public struct Font
    {
        public double FontSize { get; private set; }

        public static Font SystemFontOfSize(double size) => new Font { FontSize = size };
    }
}
