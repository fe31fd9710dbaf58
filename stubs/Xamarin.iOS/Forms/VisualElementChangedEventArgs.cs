// Stand-in for Xamarin.Forms.Platform.iOS (not served here): what a renderer is told when its element changes.
namespace Xamarin.Forms.Platform.iOS
{
    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
    }
}
