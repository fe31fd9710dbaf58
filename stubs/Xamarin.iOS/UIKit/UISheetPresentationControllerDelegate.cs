// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the delegate of a sheet, told when a person dismisses it.
namespace UIKit
{
    public class UISheetPresentationControllerDelegate : UIAdaptivePresentationControllerDelegate
    {
    }
}
