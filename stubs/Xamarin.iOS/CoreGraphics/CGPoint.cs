// Stand-in for Xamarin.iOS' CoreGraphics (the iOS host, not served here): a point.
namespace CoreGraphics
{
    public struct CGPoint
    {
    }
}
