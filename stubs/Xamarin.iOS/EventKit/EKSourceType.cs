// Stand-in for Xamarin.iOS' EventKit (the iOS host, not served here).
namespace EventKit
{
    public enum EKSourceType
    {
        Local = 0,
        CalDav = 2,
    }
}
