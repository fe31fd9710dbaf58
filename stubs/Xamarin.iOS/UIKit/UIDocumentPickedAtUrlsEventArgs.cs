// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the files a person picked with the document picker.
using System;
using Foundation;

namespace UIKit
{
    public class UIDocumentPickedAtUrlsEventArgs : EventArgs
    {
        public UIDocumentPickedAtUrlsEventArgs(NSUrl[] urls) => Urls = urls;

        public NSUrl[] Urls { get; }
    }
}
