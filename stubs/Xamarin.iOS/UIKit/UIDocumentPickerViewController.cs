// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the document picker. Presented, it hands over
// the file that a test or a run queued, as a person's pick would; with nothing queued, the person cancels.
using System;
using System.Collections.Generic;
using Foundation;

namespace UIKit
{
    public class UIDocumentPickerViewController : UIViewController
    {
        internal static readonly Queue<string> Picks = new Queue<string>();

        /// <summary>
        /// Allowed types are ignored; any queued path is picked.
        /// </summary>
        public UIDocumentPickerViewController(string[] allowedUTIs, UIDocumentPickerMode mode)
        {
        }

        public event EventHandler<UIDocumentPickedAtUrlsEventArgs> DidPickDocumentAtUrls;

        public event EventHandler WasCancelled;

        internal override void WasPresented()
        {
            DismissViewController(true, null);
            if (Picks.Count > 0)
                DidPickDocumentAtUrls?.Invoke(this, new UIDocumentPickedAtUrlsEventArgs(new[] { new NSUrl(Picks.Dequeue()) }));
            else
                WasCancelled?.Invoke(this, EventArgs.Empty);
        }
    }
}
