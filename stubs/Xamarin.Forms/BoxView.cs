// Stand-in for Xamarin.Forms (not served here): a box of colour, as a line or a block. Nothing is drawn.
namespace Xamarin.Forms
{
    public class BoxView : View
    {
    }
}
