// Stand-in for Xamarin.iOS' EventKit (the iOS host, not served here): a reminder; it keeps its values and the identifier it was made with.
using Foundation;

namespace EventKit
{
    public class EKReminder : NSObject
    {
        public string CalendarItemIdentifier { get; } = System.Guid.NewGuid().ToString();

        public string Title { get; set; }

        public string Notes { get; set; }

        public EKCalendar Calendar { get; set; }

        /// <summary>
        /// The store is ignored here.
        /// </summary>
        public static EKReminder Create(EKEventStore eventStore) => new EKReminder();
    }
}
