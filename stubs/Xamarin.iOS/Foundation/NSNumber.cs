// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): a number object.
namespace Foundation
{
    public class NSNumber : NSObject
    {
        public bool BoolValue { get; private set; }

        public static NSNumber FromBoolean(bool value) => new NSNumber { BoolValue = value };
    }
}
