// Stand-in for Xamarin.iOS' CoreGraphics (the iOS host, not served here): rectangles and sizes keep their values.
using System;

namespace CoreGraphics
{
    public struct CGRect
    {
        public CGRect(nfloat x, nfloat y, nfloat width, nfloat height)
        {
            X = x;
            Y = y;
            Size = new CGSize(width, height);
        }

        public CGRect(double x, double y, double width, double height)
            : this((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height)
        {
        }

        public CGRect(CGPoint location, CGSize size)
        {
            X = location.X;
            Y = location.Y;
            Size = size;
        }

        public nfloat X { get; set; }

        public nfloat Y { get; set; }

        public CGSize Size { get; set; }

        public nfloat Width => Size.Width;

        public nfloat Height => Size.Height;

        /// <summary>
        /// With a negative height these give Y and Y+Height unchanged; CoreGraphics normalizes the
        /// rectangle first, swapping them.
        /// </summary>
        public nfloat GetMinY() => Y;

        public nfloat GetMaxY() => Y + Height;
    }

    public struct CGSize
    {
        public CGSize(nfloat width, nfloat height)
        {
            Width = width;
            Height = height;
        }

        public nfloat Width { get; set; }

        public nfloat Height { get; set; }
    }
}
