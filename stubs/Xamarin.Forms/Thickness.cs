// Stand-in for Xamarin.Forms' Thickness (not served here): the space around an element; nothing is drawn.
namespace Xamarin.Forms
{
    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
        }
    }
}
