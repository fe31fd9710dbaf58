// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): what a person picked with the image picker.
using System;
using Foundation;

namespace UIKit
{
    public class UIImagePickerMediaPickedEventArgs : EventArgs
    {
        public UIImagePickerMediaPickedEventArgs(NSDictionary info) => Info = info;

        public NSDictionary Info { get; }
    }
}
