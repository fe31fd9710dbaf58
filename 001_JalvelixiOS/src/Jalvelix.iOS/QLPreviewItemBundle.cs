/*
 * QuickLook preview item whose title is the given file name and whose URL is built from the given
 * file path.
 */
using CoreGraphics;
using Foundation;
using QuickLook;

namespace Jalvelix.iOS
{
    public class QLPreviewItemBundle : QLPreviewItem
    {
        string _fileName;
        string _filePath;

        public QLPreviewItemBundle(string fileName, string filePath)
        {
            _fileName = fileName;
            _filePath = filePath;
        }

        public override string ItemTitle
        {
            get { return _fileName; }
        }

        public override NSUrl ItemUrl
        {
            get
            {
                // The false argument marks the path as a file, not a directory, when the file URL
                // is built.
                return new NSUrl(_filePath, false);
            }
        }
    }
}
