// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a view of editable text that draws nothing.
namespace UIKit
{
    public class UITextView : UIScrollView
    {
    }
}
