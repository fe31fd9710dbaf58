// Stand-in for Xamarin.Forms (not served here): an image source that names an image file; nothing is drawn.
namespace Xamarin.Forms
{
    public sealed class FileImageSource : ImageSource
    {
    }
}
