using System;
using System.Globalization;
using CloudKit;
using Foundation;

namespace Jalvelix.iOS.Extensions
{
    /// <summary>
    /// A record's values as the CloudKit classes set and read them.
    /// </summary>
    public static class CloudKitExtensions
    {
        /// <summary>
        /// Invariant culture keeps the stored text the same whatever the device's region. A null
        /// value is stored as an empty string.
        /// </summary>
        public static void SetNSString(this CKRecord record, string key, object value)
        {
            record[key] = new NSString(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A null value is stored as 0. Text that is not a number throws instead.
        /// </summary>
        public static void SetNSNumber(this CKRecord record, string key, object value)
        {
            record[key] = NSNumber.FromDouble(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public static void SetNSDate(this CKRecord record, string key, DateTime value)
        {
            record[key] = (NSDate)value;
        }

        /// <summary>
        /// The app's moment kept as text.
        /// </summary>
        public static void SetNSDate(this CKRecord record, string key, string value)
        {
            // Text without a zone is read as local time. Text that does not parse clears the field
            // to null rather than throwing.
            record[key] = DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var date) ? (NSDate)date : null;
        }

        /// <summary>
        /// The Id of the app's record that the iCloud record stands for: its name.
        /// </summary>
        public static Guid GetGuid(this CKRecordID recordId) => Guid.Parse(recordId.RecordName);
    }

    /// <summary>
    /// The app's moments, which it keeps as text, as the CloudKit classes hand them on.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Invariant culture writes month before day whatever the device's region, and
        /// ToLocalDateTime reads it back in the same way.
        /// </summary>
        public static string ToUTCDateTime(DateTime date) => date.ToUniversalTime().ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Text without a zone is read as UTC. Text that does not parse gives the current local
        /// time rather than throwing.
        /// </summary>
        public static DateTime ToLocalDateTime(string date)
            => DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var value) ? value.ToLocalTime() : DateTime.Now;
    }
}
