// Stand-in for Xamarin.Forms' Thickness (not served here): the space around an element; nothing is drawn.
namespace Xamarin.Forms
{
    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }
    }
}
