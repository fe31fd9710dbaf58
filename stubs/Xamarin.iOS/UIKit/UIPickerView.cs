// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a picker view that draws nothing.
namespace UIKit
{
    public class UIPickerView : UIView
    {
    }
}
