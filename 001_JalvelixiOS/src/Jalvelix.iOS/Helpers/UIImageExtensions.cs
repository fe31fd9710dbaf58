using System.IO;
using System.Threading.Tasks;
using Jalvelix.Enums;
using UIKit;

namespace Jalvelix.iOS.Services
{
    public static class UIImageExtensions
    {
        /// <summary>
        /// Hands the picture picked over to the one waiting for it, as a JPEG stream.
        /// </summary>
        public static void GetMediaFromUIImage(this UIImage image, TaskCompletionSource<Stream> taskCompletionSource, MediaFileInfo mediaFileInfo)
        {
            taskCompletionSource.SetResult(image.AsJPEG().AsStream());
        }
    }
}
