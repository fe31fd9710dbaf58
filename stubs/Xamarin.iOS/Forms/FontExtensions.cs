// Stand-in for Xamarin.Forms.Platform.iOS (not served here): a Forms font as the iOS font that would draw it.
using System;
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
    public static class FontExtensions
    {
        public static UIFont ToUIFont(this Font self) => UIFont.SystemFontOfSize((nfloat)self.FontSize);
    }
}
