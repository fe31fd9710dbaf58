using System;
using CoreGraphics;

namespace Jalvelix.Utilities
{
    public static class CGRectExtensions
    {
        /// <summary>
        /// The rectangle with its width scaled by the factor.
        /// </summary>
        public static CGRect ScaleWidth(this CGRect rect, double factor)
        {
            return new CGRect(rect.X, rect.Y, (nfloat)(rect.Width * factor), rect.Height);
        }
    }
}
