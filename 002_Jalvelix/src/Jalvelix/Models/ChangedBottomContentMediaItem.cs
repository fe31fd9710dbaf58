using System;

namespace Jalvelix.Models
{
    /// <summary>
    /// Change notice for the text under a media on a swipe page, with the error that the change met.
    /// </summary>
    public class ChangedBottomContentMediaItem : ChangedMediaItem
    {
        /// <summary>
        /// Carries the error with the notice, for the receiver to handle.
        /// </summary>
        public Exception ChangeException { get; set; }
    }
}
