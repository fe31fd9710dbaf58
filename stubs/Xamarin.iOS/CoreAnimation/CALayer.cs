// Stand-in for Xamarin.iOS' CoreAnimation (the iOS host, not served here): the layer that draws a view; it draws
// nothing and keeps its values.
using System;
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
    public class CALayer : NSObject
    {
        public CGColor BorderColor { get; set; }

        public CGColor BackgroundColor { get; set; }

        public double BorderWidth { get; set; }

        public nfloat CornerRadius { get; set; }

        public void RenderInContext(CGContext context)
        {
        }
    }
}
