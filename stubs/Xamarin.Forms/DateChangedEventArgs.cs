// Stand-in for Xamarin.Forms (not served here): the day a person picked on a date picker, and the one before.
using System;

namespace Xamarin.Forms
{
    public class DateChangedEventArgs : EventArgs
    {
        public DateChangedEventArgs(DateTime oldDate, DateTime newDate)
        {
            OldDate = oldDate;
            NewDate = newDate;
        }

        public DateTime OldDate { get; }

        public DateTime NewDate { get; }
    }
}
