// Stand-in for Xamarin.iOS' EventKit (the iOS host, not served here): a calendar of the event store; it keeps its title.
using Foundation;

namespace EventKit
{
    public class EKCalendar : NSObject
    {
        public string Title { get; set; }
    }
}
