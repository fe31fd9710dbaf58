// Stand-in for Xamarin.iOS' CoreGraphics (the iOS host, not served here): a point.
namespace CoreGraphics
{
    public struct CGPoint
    {
        public CGPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }
}
