// Stand-in for Xamarin.Forms (not served here): the text of an entry after a change.
using System;

namespace Xamarin.Forms
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            NewTextValue = newTextValue;
        }

        public string NewTextValue { get; }
    }
}
