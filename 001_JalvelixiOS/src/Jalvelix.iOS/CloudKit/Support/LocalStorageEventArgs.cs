using System;
using Foundation;

namespace Jalvelix.iOS.Events
{
    /// <summary>
    /// An error that iCloud answered a CloudKit class with.
    /// </summary>
    public class LocalStorageEventArgs : EventArgs
    {
        public NSError Error { get; set; }
    }
}
