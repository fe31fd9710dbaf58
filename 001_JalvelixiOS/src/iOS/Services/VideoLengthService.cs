/*
 * Answers, through the Xamarin.Forms dependency service, how many seconds a video file plays, as
 * AVFoundation reports it.
 */
using System;
using System.Threading.Tasks;
using AVFoundation;
using Foundation;
using Jalvelix.iOS.Services;
using Jalvelix.ViewModels.iOS;
using Xamarin.Forms;

[assembly: Dependency(typeof(VideoLengthService))]
namespace Jalvelix.iOS.Services
{
    /// <summary>
    /// How long a video on the device plays.
    /// </summary>
    public class VideoLengthService : IiOSVideoLengthService
    {
        public Task<TimeSpan> GetVideoLongAsync(string path)
        {
            // NSUrl(path, false) builds a file URL, so path must be a local file path.
            return Task.FromResult(TimeSpan.FromSeconds(AVAsset.FromUrl(new NSUrl(path, false)).Duration.Seconds));
        }
    }
}
