// Stand-in for Xamarin.Forms (not served here): the place and size of an element on the screen.
namespace Xamarin.Forms
{
    public struct Rectangle
    {
        public double Width { get; set; }

        public double Height { get; set; }
    }
}
