// Stand-in for Xamarin.iOS' CoreGraphics (the iOS host, not served here): a point.
using System;

namespace CoreGraphics
{
    public struct CGPoint
    {
        public CGPoint(nfloat x, nfloat y)
        {
            X = x;
            Y = y;
        }

        public nfloat X { get; set; }

        public nfloat Y { get; set; }
    }
}
