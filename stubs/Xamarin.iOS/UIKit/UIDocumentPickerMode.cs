// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): what the document picker does with the file picked.
namespace UIKit
{
    public enum UIDocumentPickerMode
    {
        Import
    }
}
