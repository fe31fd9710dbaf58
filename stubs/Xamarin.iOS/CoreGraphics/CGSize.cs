// Stand-in for Xamarin.iOS' CoreGraphics (the iOS host, not served here): a size.
namespace CoreGraphics
{
    public struct CGSize
    {
        public CGSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }
}
