// Stand-in for Xamarin.iOS' CoreImage (the iOS host, not served here): a colour with its parts.
using System;
using Foundation;

namespace CoreImage
{
    public class CIColor : NSObject
    {
        public static CIColor ClearColor { get; } = new CIColor { Alpha = 0 };

        public nfloat Red { get; private set; }

        public nfloat Green { get; private set; }

        public nfloat Blue { get; private set; }

        public nfloat Alpha { get; private set; } = 1;
    }
}
