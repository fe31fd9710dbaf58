// Stand-in for Xamarin.iOS' CoreGraphics (the iOS host, not served here): rectangles keep their place and size.
namespace CoreGraphics
{
    public struct CGRect
    {
        public CGRect(CGPoint location, CGSize size)
        {
            Location = location;
            Size = size;
        }

        public CGRect(double x, double y, double width, double height)
            : this(new CGPoint(x, y), new CGSize(width, height))
        {
        }

        public CGPoint Location { get; }

        public CGSize Size { get; }
    }
}
