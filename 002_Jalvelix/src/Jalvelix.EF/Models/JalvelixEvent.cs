/*
 * Plain data holder for one event: name, date, integer-coded kinds, an identifier string and a
 * source Guid; it has no behaviour.
 */
using System;

namespace Jalvelix.EF.Models
{
    public class JalvelixEvent
    {

        public Guid Id { get; set; }

        public string EventName { get; set; }

        

        public int EventType { get; set; }

        public DateTime EventDate { get; set; }

        public int EventDurationType { get; set; }

        public int EventAlarmType { get; set; }

        public string EventIdentifier { get; set; }

        public Guid EventSourceId { get; set; }

        /// <summary>
        /// Kept as text, not a DateTime.
        /// </summary>
        public string LastUpdatedDate { get; set; }

    }
}
