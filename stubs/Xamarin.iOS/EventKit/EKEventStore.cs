// Stand-in for Xamarin.iOS' EventKit (the iOS host, not served here): the calendars and reminders of the device.
// The person's permission to reach them is answered "not granted", so the store holds nothing and saves nothing.
using System;
using System.Threading.Tasks;
using Foundation;

namespace EventKit
{
    public class EKEventStore : NSObject
    {
        public EKSource[] Sources { get; } = new EKSource[0];

        public EKCalendar DefaultCalendarForNewReminders { get; }

        public Task<Tuple<bool, NSError>> RequestAccessAsync(EKEntityType entityType) => Task.FromResult(Tuple.Create(false, (NSError)null));

        public bool SaveReminder(EKReminder reminder, bool commit, out NSError error)
        {
            error = new NSError();
            return false;
        }

        public NSPredicate PredicateForReminders(EKCalendar[] calendars) => new NSPredicate();

        public Task<EKReminder[]> FetchRemindersAsync(NSPredicate predicate) => Task.FromResult(new EKReminder[0]);
    }
}
