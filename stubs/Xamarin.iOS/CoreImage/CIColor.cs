// Stand-in for Xamarin.iOS' CoreImage (the iOS host, not served here): a colour; nothing is drawn with it.
using Foundation;

namespace CoreImage
{
    public class CIColor : NSObject
    {
        public static CIColor ClearColor { get; } = new CIColor();
    }
}
