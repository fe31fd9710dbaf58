// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the state a cell is in.
using Foundation;

namespace UIKit
{
    public class UICellConfigurationState : NSObject
    {
        public bool Selected { get; set; }
    }
}
