// Stand-in for Xamarin.iOS' EventKit (the iOS host, not served here).
namespace EventKit
{
    public enum EKEntityType
    {
        Reminder = 1,
    }
}
