// Stand-in for Xamarin.Forms (not served here): views, images and colours. Nothing is drawn.
namespace Xamarin.Forms
{
    public class View : VisualElement
    {
    }

    public class Image : View
    {
    }

    public abstract class ImageSource : Element
    {
    }

    public struct Color
    {
    }
}
