// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a font, known by its size.
using System;
using Foundation;

namespace UIKit
{
    public class UIFont : NSObject
    {
        internal nfloat PointSize { get; private set; }

        public static UIFont SystemFontOfSize(nfloat size) => new UIFont { PointSize = size };

        public static UIFont FromName(string name, nfloat size) => new UIFont { PointSize = size };
    }
}
