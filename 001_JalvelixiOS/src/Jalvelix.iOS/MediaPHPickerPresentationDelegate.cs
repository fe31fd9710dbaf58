/*
 * Completes a media-picking task when the presented picker is dismissed. The owner sets the
 * collected list through _MediaResult and, if it already finished the task itself, sets
 * HasBeenDsimissed; DidDismiss then hands the list to the completion source.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UIKit;
using Jalvelix.Models;

namespace Jalvelix.iOS
{
    public class MediaPHPickerPresentationDelegate : UIAdaptivePresentationControllerDelegate
    {
        private bool hasBeenDsimissed;
        private IList<MediaFile> mediaResult;

        public bool HasBeenDsimissed
        {
            set { hasBeenDsimissed = value; }
        }

        public IList<MediaFile> _MediaResult
        {
            set { mediaResult = value; }
        }

        public TaskCompletionSource<IList<MediaFile>> _tcs;

        public MediaPHPickerPresentationDelegate(TaskCompletionSource<IList<MediaFile>> tcs)
        {
            _tcs = tcs;
        }

        public override void DidDismiss(UIPresentationController presentationController)
        {
            // The flag lets this block run at most once, and dropping _tcs afterwards keeps this
            // delegate from completing the task again. If no list was set, the task completes with
            // null.
            if (!hasBeenDsimissed)
            {
                _tcs.TrySetResult(mediaResult);
                _tcs = null;
                hasBeenDsimissed = true;
            }
        }
    }
}
