// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the text a list cell shows.
using Foundation;

namespace UIKit
{
    public class UIListContentConfiguration : NSObject, IUIContentConfiguration
    {
        public string Text { get; set; }

        public static UIListContentConfiguration SubtitleCellConfiguration => new UIListContentConfiguration();
    }
}
