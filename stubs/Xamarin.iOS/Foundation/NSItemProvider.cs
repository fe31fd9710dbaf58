// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): hands over a file that a person picked;
// one that is not there (any more) cannot be loaded: no file comes, with an error.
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
            => completionHandler(System.IO.File.Exists(_Path) ? new NSUrl(_Path) : null, System.IO.File.Exists(_Path) ? null : new NSError());
    }
}
