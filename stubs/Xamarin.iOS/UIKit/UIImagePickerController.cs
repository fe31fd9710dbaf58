// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the image picker. Presented, it hands over
// the picture that a test or a run queued, as a person's pick would; with nothing queued, the person cancels.
using System;
using System.Collections.Generic;
using Foundation;

namespace UIKit
{
    public class UIImagePickerController : UIViewController
    {
        internal static readonly Queue<string> Picks = new Queue<string>();

        public static NSString MediaType { get; } = new NSString("UIImagePickerControllerMediaType");

        public static NSString OriginalImage { get; } = new NSString("UIImagePickerControllerOriginalImage");

        public event EventHandler<UIImagePickerMediaPickedEventArgs> FinishedPickingMedia;

        public event EventHandler Canceled;

        public void Dispose()
        {
        }

        internal override void WasPresented()
        {
            if (Picks.Count == 0)
            {
                Canceled?.Invoke(this, EventArgs.Empty);
                return;
            }

            var info = new NSDictionary();
            info.Values[MediaType.ToString()] = new NSString("public.image");
            info.Values[OriginalImage.ToString()] = UIImage.FromFile(Picks.Dequeue());
            FinishedPickingMedia?.Invoke(this, new UIImagePickerMediaPickedEventArgs(info));
        }
    }
}
