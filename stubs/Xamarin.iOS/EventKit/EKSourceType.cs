// Stand-in for Xamarin.iOS' EventKit (the iOS host, not served here).
namespace EventKit
{
    public enum EKSourceType
    {
        Local = 0,
        Exchange = 1,
        CalDav = 2,
        MobileMe = 3,
        Subscribed = 4,
        Birthdays = 5,
    }
}
