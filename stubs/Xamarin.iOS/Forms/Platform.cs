// Stand-in for Xamarin.Forms.Platform.iOS (not served here): the renderer of a Forms element; the plain host
// draws nothing, so the renderer's native view is an empty view.
using UIKit;

namespace Xamarin.Forms.Platform.iOS
{
    public static class Platform
    {
        public static IVisualElementRenderer GetRenderer(VisualElement element) => new PlainRenderer();

        class PlainRenderer : IVisualElementRenderer
        {
            public UIView NativeView { get; } = new UIView();
        }
    }
}
