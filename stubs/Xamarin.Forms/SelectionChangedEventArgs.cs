// Stand-in for Xamarin.Forms (not served here): the arguments of a selection that changed. Nothing reads them here.
using System;

namespace Xamarin.Forms
{
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}
