// Stand-in for Xamarin.iOS' CoreGraphics (the iOS host, not served here): a graphics context that draws nothing.
namespace CoreGraphics
{
    public class CGContext
    {
        public void ClearRect(CGRect rect)
        {
        }
    }
}
