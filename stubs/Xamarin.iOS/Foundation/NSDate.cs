// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): a moment.
using System;

namespace Foundation
{
    public class NSDate : NSObject
    {
        readonly DateTime _Value;

        internal NSDate(DateTime value) => _Value = value;

        public static explicit operator DateTime(NSDate date) => date._Value;
    }
}
