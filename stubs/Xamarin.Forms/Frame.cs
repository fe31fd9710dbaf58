// Stand-in for Xamarin.Forms (not served here): a frame around a view, with the radius of its corners. Nothing is drawn.
namespace Xamarin.Forms
{
    public class Frame : ContentView
    {
        public float CornerRadius { get; set; }
    }
}
