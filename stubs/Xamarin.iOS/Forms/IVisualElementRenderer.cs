// Stand-in for Xamarin.Forms.Platform.iOS (not served here): the renderer of a Forms element, with its native view.
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
    public interface IVisualElementRenderer
    {
        UIView NativeView { get; }
    }
}
