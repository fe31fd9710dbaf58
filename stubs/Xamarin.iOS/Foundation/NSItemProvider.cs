// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): hands over a file that a person picked.
using System;
using UniformTypeIdentifiers;

namespace Foundation
{
    public class NSItemProvider : NSObject
    {
        readonly string _Path;

        internal NSItemProvider(string path) => _Path = path;

        public bool HasItemConformingTo(string typeIdentifier) => UTTypes.Conforms(_Path, typeIdentifier);

        public void LoadFileRepresentation(string typeIdentifier, Action<NSUrl, NSError> completionHandler)
            => completionHandler(new NSUrl(_Path), null);
    }
}
