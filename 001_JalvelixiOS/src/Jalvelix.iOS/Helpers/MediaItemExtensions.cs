using Jalvelix.iOS.Controllers;
using Jalvelix.Models;

namespace Jalvelix.Extensions
{
    public static class MediaItemExtensions
    {
        /// <summary>
        /// The media as the photo detail's collection holds it: its file, caption, description and date.
        /// </summary>
        public static PhotoDetailCollectionController.PhotoItem[] ToItemArray(this MediaItem media)
        {
            return new[] { new PhotoDetailCollectionController.PhotoItem(media.Id, media.FilePath, media.Name, media.Description, media.DateTakenString, media.IsPinned) };
        }
    }
}
