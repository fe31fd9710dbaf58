// Stand-in for Xamarin.Forms (not served here): the text of an entry before and after a change.
using System;

namespace Xamarin.Forms
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string OldTextValue { get; }

        public string NewTextValue { get; }
    }
}
