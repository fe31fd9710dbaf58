// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): how a text lines up.
namespace UIKit
{
    public enum UITextAlignment
    {
        Left,
        Center
    }
}
