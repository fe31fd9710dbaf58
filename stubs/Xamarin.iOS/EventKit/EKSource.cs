// Stand-in for Xamarin.iOS' EventKit (the iOS host, not served here): an account that holds calendars.
using Foundation;

namespace EventKit
{
    public class EKSource : NSObject
    {
        public EKSourceType SourceType { get; }

        /// <summary>
        /// Always empty, unlike on iOS.
        /// </summary>
        public NSSet<EKCalendar> GetCalendars(EKEntityType entityType) => new NSSet<EKCalendar>();
    }
}
