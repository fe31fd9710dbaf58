// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the image and PDF contexts, in which the plain
// host draws nothing; a PDF context writes no file.
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public static class UIGraphics
    {
        public static void BeginImageContext(CGSize size)
        {
        }

        public static CGContext GetCurrentContext() => new CGContext();

        public static UIImage GetImageFromCurrentImageContext() => new UIImage();

        public static void EndImageContext()
        {
        }

        public static void BeginPDFContext(string path, CGRect bounds, NSDictionary documentInfo)
        {
        }

        public static void BeginPDFPage()
        {
        }

        public static void EndPDFContext()
        {
        }
    }
}
