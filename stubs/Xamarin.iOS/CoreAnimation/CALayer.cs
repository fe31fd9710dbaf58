// Stand-in for Xamarin.iOS' CoreAnimation (the iOS host, not served here): a view's layer, which draws nothing.
using CoreGraphics;

namespace CoreAnimation
{
    public class CALayer
    {
        public void RenderInContext(CGContext context)
        {
        }
    }
}
