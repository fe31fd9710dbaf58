// Stand-in for Xamarin.Forms (not served here): the day a person picked on a date picker.
using System;

namespace Xamarin.Forms
{
    public class DateChangedEventArgs : EventArgs
    {
        public DateChangedEventArgs(DateTime oldDate, DateTime newDate)
        {
            NewDate = newDate;
        }

        public DateTime NewDate { get; }
    }
}
