/*
 * Holds an appointment's title, notes, expiry date and event identifier, with duration and alarm
 * as plain integer codes.
 */
using System;

namespace Jalvelix.Models
{
    public class Appointment
    {
		public Guid Id { get; set; }
        public string Title { get; set; }
        public string Notes { get; set; }
        public DateTime ExpireDate { get; set; }
        public string EventIdentifier { get; set; }
        public int EventDurationType { get; set; }
        public int EventAlarmType { get; set; }
    }
}
