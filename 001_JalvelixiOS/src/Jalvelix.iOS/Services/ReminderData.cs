using System;
using System.Text.Json.Serialization;
using EventKit;

namespace Jalvelix.iOS.Services
{
    /// <summary>
    /// A reminder that the app added to the device's reminders, as the app keeps it.
    /// </summary>
    public class ReminderData
    {
        public int Id { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Not written to JSON, so after a load it is always null; only the other fields persist.
        /// </summary>
        [JsonIgnore]
        public EKReminder Reminder { get; set; }

        public string Name { get; set; }

        public DateTime Date { get; set; }

        public string Note { get; set; }
    }
}
