// Stand-in for Xamarin.iOS' CoreGraphics (the iOS host, not served here): a colour for a layer; nothing is drawn with it.
namespace CoreGraphics
{
    public class CGColor
    {
    }
}
