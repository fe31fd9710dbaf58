using System;

namespace Jalvelix.Models
{
    /// <summary>
    /// Change notice for a media whose content changed on a swipe page: the media at the index, as it is now.
    /// </summary>
    public class ChangedContentMediaItem : ChangedMediaItem
    {
        /// <summary>
        /// The index at which NewImageMediaItem now sits on the swipe page.
        /// </summary>
        public int CurrentIndex { get; set; }

        public bool MyContentHasChanged { get; set; }

        public MediaItem NewImageMediaItem { get; set; }
    }
}
