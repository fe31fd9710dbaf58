/*
 * Builds the data for a photo grid as two collections. The first always holds two fixed items
 * whose image paths are the add and edit image names, and the second holds one PhotoItem per given
 * media item, carrying its id and file path. Items and collections are NSObject subclasses with
 * mostly write-only properties, so their contents are set here and not read back through this
 * class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;
using UIKit;
using Jalvelix.Models;
using Jalvelix.Utilities;

namespace Jalvelix.iOS
{
    /// <summary>
    /// Carries no state and has only a parameterless constructor.
    /// </summary>
    public class PhotoSection : NSObject
    {
        public PhotoSection() 
        {
        }
    }

    public class PhotoCollectionController
    {
        private PhotoCollection[] _Collections;

        /// <summary>
        /// Assigned only by GenerateCollections; after the parameterless constructor it stays null
        /// until GenerateCollections is called.
        /// </summary>
        public PhotoCollection[] Collections
        {
            get
            {
                return _Collections;
            }

            private set
            {
                _Collections = value;
            }
        }

        public PhotoCollectionController(IEnumerable<MediaItem> photos)
        {
            GenerateCollections(photos);
        }

        public PhotoCollectionController()
        {
        }

        /// <summary>
        /// Replaces Collections on each call; the photo sequence is enumerated once, into a list,
        /// before the collections are built.
        /// </summary>
        public void GenerateCollections(IEnumerable<MediaItem> photos)
        {
            CoreGraphics.CGSize _CellSize;

            CoreGraphics.CGRect screenBounds = UIScreen.MainScreen.Bounds;

            nfloat width = screenBounds.Size.Width;

            nfloat height = screenBounds.Size.Height;

            bool isPortrait = width <= height;

            var devType = UIDevice.CurrentDevice;
            if (devType.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad)
            {
                _CellSize = new CoreGraphics.CGSize(width / 2, 350);
            }
            else
            {
                if (isPortrait)
                {
                    _CellSize = new CoreGraphics.CGSize(width / 2, 300);
                }
                else
                {
                    _CellSize = new CoreGraphics.CGSize(width / 3, 350);
                }
            }
            nfloat size = (_CellSize.Width);

            _CellSize.Width = size;
            _CellSize.Height = size + (90);

            // Ordered by DateTaken first and then passed to the ReverseIf extension with true; the
            // resulting order is the order of the second collection.
            var sortedPhotos = photos.OrderBy(i => i.DateTaken).ReverseIf(item => item.DateTaken, true).ToList();

            // Index 0 holds the two fixed entries, both built with new Guid() rather than
            // Guid.NewGuid(), so they carry identical ids; Path.Combine with an empty first part
            // returns the image name unchanged. Index 1 holds the photos.
            Collections = new PhotoCollection[] { new PhotoCollection(new PhotoItem[] {
                                                                                       new PhotoItem(new Guid(),Path.Combine(string.Empty, ImageNames.AddImage_NormalMode)),
                                                                                        new PhotoItem(new Guid(),Path.Combine(string.Empty, ImageNames.EditImage_NormalMode))}),
                                                new PhotoCollection(sortedPhotos.Select(i => new PhotoItem(i.Id,i.FilePath)).ToArray())};

            GC.Collect();
        }

        /// <summary>
        /// One grid entry holding an id, an image path and two flags; the flags are only set
        /// through their setters and default to false.
        /// </summary>
        public class PhotoItem : NSObject
        {
            private Guid _Id;
            private string _Image;
            private bool _InvalidateCache;
            private bool _IsSelected;

            public Guid Id
            {
                set { _Id = value; }
            }

            public string Image
            {
                set { _Image = value; }
            }

            public bool InvalidateCache
            {
                set { _InvalidateCache = value; }
            }

            public bool IsSelected
            {
                set { _IsSelected = value; }
            }

            public PhotoItem()
            {
            }

            public PhotoItem(Guid id, string image)
            {
                _Id = id;
                _Image = image;
            }
        }

        /// <summary>
        /// A collection built with photos gets a fresh random string Id from Guid.NewGuid; the
        /// parameterless constructor leaves Id and Photos null.
        /// </summary>
        public class PhotoCollection : NSObject
        {
            private string _Id;
            private PhotoItem[] _Photos;

            public string Id
            {
                get { return _Id; }
                private set { _Id = value; }
            }

            public PhotoItem[] Photos
            {
                set { _Photos = value; }
            }

            public PhotoCollection()
            {
            }

            public PhotoCollection(PhotoItem[] photos)
            {
                _Id = Guid.NewGuid().ToString();
                _Photos = photos;
            }
        }
    }
}
