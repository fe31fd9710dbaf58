// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): an image, kept as the file it was read from;
// it draws nothing.
using System.IO;
using CoreGraphics;
using Foundation;

namespace UIKit
{
    public class UIImage : NSObject
    {
        internal string Path { get; private set; }

        // None when the file is not there.
        public static UIImage FromFile(string filename) => File.Exists(filename) ? new UIImage { Path = filename } : null;

        // Nothing is drawn: the tinted image is the image.
        public UIImage ApplyTintColor(UIColor color) => this;

        // The app's bundle holds no images on this host.
        public static UIImage FromBundle(string name) => null;

        // The system's symbols are there; none is drawn.
        public static UIImage GetSystemImage(string name) => new UIImage();

        public NSData AsJPEG() => new NSData { Bytes = File.ReadAllBytes(Path) };

        public void Draw(CGRect rect)
        {
        }
    }
}
