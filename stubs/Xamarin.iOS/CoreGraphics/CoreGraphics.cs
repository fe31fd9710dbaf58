// Stand-in for Xamarin.iOS' CoreGraphics (the iOS host, not served here).
namespace CoreGraphics
{
    public struct CGRect
    {
    }
}
