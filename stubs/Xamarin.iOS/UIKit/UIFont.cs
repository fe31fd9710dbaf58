// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a font, known by its name and size.
using System;
using Foundation;

namespace UIKit
{
    public class UIFont : NSObject
    {
        internal string Name { get; private set; }

        internal nfloat PointSize { get; private set; }

        public static UIFont SystemFontOfSize(nfloat size) => new UIFont { Name = "System", PointSize = size };

        public static UIFont FromName(string name, nfloat size) => new UIFont { Name = name, PointSize = size };
    }
}
