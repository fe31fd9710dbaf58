// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a toolbar, which draws nothing.
namespace UIKit
{
    public class UIToolbar : UIView
    {
    }
}
