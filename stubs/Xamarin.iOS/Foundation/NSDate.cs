// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): a moment.
using System;

namespace Foundation
{
    public class NSDate : NSObject
    {
        static readonly DateTime ReferenceDate = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        readonly DateTime _Value;

        internal NSDate(DateTime value) => _Value = value;

        /// <summary>
        /// This gives back the DateTime as it was kept, often local time here, while Xamarin.iOS
        /// gives a UTC DateTime.
        /// </summary>
        public static explicit operator DateTime(NSDate date) => date._Value;

        public static explicit operator NSDate(DateTime date) => new NSDate(date);

        public static NSDate FromTimeIntervalSinceNow(double seconds) => new NSDate(DateTime.Now.AddSeconds(seconds));

        public static NSDate FromTimeIntervalSinceReferenceDate(double seconds) => new NSDate(ReferenceDate.AddSeconds(seconds).ToLocalTime());

        public static NSDate FromDateTime(DateTime date) => new NSDate(date);

        public override string ToString() => _Value.ToString("o", System.Globalization.CultureInfo.InvariantCulture);
    }
}
