// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a stack of views, which draws nothing.
namespace UIKit
{
    public class UIStackView : UIView
    {
    }
}
