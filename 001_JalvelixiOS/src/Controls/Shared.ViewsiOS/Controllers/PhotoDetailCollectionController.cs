/*
 * Builds an array of photo collections from a sequence of media items and keeps it in a private
 * field. Each media item becomes one PhotoCollection wrapping the array that ToItemArray returns
 * for it. If converting or wrapping an item throws, its message is written to the console and that
 * item is skipped. The nested PhotoItem and PhotoCollection types derive from NSObject and hold
 * their values in fields set through constructors or write-only properties.
 */
using System;
using System.Collections.Generic;
using Foundation;
using Jalvelix.Extensions;
using Jalvelix.Models;

namespace Jalvelix.iOS.Controllers
{
    public class PhotoDetailCollectionController
    {
        /// <summary>
        /// Starts as an empty array, so the field is not null before GenerateCollections runs; the
        /// parameterless constructor leaves it that way.
        /// </summary>
        PhotoCollection[] _Collections = new PhotoCollection[0];

        private PhotoCollection[] Collections { set { _Collections = value; } }

        #region Constructors

        public PhotoDetailCollectionController(IEnumerable<MediaItem> photos)
        {
            GenerateCollections(photos);
        }

        public PhotoDetailCollectionController()
        {
        }
        #endregion

        public void GenerateCollections(IEnumerable<MediaItem> photos)
        {
            var collections = new List<PhotoCollection>();
            foreach (var category in photos)
            {
                // A failure is contained to one item, so the remaining items are still converted
                // and the failed item simply has no collection in the result.
                try
                {
                    collections.Add(new PhotoCollection(category.ToItemArray()));
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            // Replaces the earlier array as a whole instead of appending, so a second call
            // discards the previous collections; empty input yields an empty array.
            Collections = collections.ToArray();
        }

        #region Nested
        public class PhotoItem : NSObject
        {
            Guid _Id;
            public Guid Id { set => _Id = value; }

            string _Image;
            public string Image { set => _Image = value; }

            bool _IsFavorite;
            public bool IsFavorite { set => _IsFavorite = value; }

            string _Caption;
            public string Caption { set => _Caption = value; }

            string _Description;
            public string PhotoDescription { set => _Description = value; }

            string _DateTaken;
            public string DateTaken { set => _DateTaken = value; }

            bool _InvalidateCache;
            public bool InvalidateCache { set { _InvalidateCache = value; } }

            bool _IsSelected;
            public bool IsSelected { set { _IsSelected = value; } }

            #region Constructors
            public PhotoItem()
            {
            }

            /// <summary>
            /// Sets every field except the cache and selection flags, which stay false until their
            /// setters run.
            /// </summary>
            public PhotoItem(Guid id, string image, string caption, string description, string dateTaken, bool isFavorite)
            {
                _Id = id;
                _Image = image;
                _IsFavorite = isFavorite;
                _Caption = caption;
                _Description = description;
                _DateTaken = dateTaken;
            }
            #endregion
        }

        public class PhotoCollection : NSObject
        {
            string _Id;

            private string Id { set { _Id = value; } }

            PhotoItem[] _Photos;
            public PhotoItem[] Photos { set => _Photos = value; }

            #region Constructors
            public PhotoCollection()
            {
            }

            /// <summary>
            /// Keeps the given array reference; _Id stays null because only the private Id setter
            /// assigns it.
            /// </summary>
            public PhotoCollection(PhotoItem[] photos)
            {
                _Photos = photos;
            }
            #endregion
        }
        #endregion
    }
}
