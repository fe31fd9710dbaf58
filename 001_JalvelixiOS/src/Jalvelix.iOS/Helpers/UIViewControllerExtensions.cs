using Foundation;
using UIKit;

namespace Jalvelix.iOS
{
    public static class UIViewControllerExtensions
    {
        /// <summary>
        /// The contents of the file at the path, to attach to what the controller presents.
        /// </summary>
        public static NSData GetRawDataFromUrl(this UIViewController controller, string url)
        {
            return NSData.FromFile(url);
        }
    }
}
