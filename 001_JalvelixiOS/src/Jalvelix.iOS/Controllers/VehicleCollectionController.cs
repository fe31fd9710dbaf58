/*
 * Turns a sequence of VehicleItem into VehicleCollection entries, one per vehicle, each holding a
 * single PhotoItem built from that vehicle. Collections starts as an empty array, so reading it
 * before any generation gives zero entries, not null.
 */
using System;
using System.Collections.Generic;
using Foundation;
using Jalvelix.iOS.ViewControllers;
using Jalvelix.Models;

namespace Jalvelix.iOS.Controllers
{
    public class VehicleCollectionController
    {
        public VehicleCollection[] Collections { get; private set; } = Array.Empty<VehicleCollection>();


        public VehicleCollectionController(IEnumerable<VehicleItem> albums)
        {
            GenerateCollections(albums);
        }

        public VehicleCollectionController()
        {
            // Default Constructor
        }

        /// <summary>
        /// Each call replaces Collections entirely. For example, three items give three
        /// collections, each with one vehicle. A null argument throws when the foreach starts.
        /// </summary>
        public void GenerateCollections(IEnumerable<VehicleItem> albums)
        {
            var _collection = new List<VehicleCollection>();
            foreach (var album in albums)
            {
                _collection.Add(new VehicleCollection(new[]
                {
                    new PhotoItem(album.Id, album.Name, album.YearModel, album.CoverPhoto?.Uri, album.CoverPhotoId)
                })
                {
                    // The name is copied onto the collection as well; the collection's Id is not
                    // set here.
                    Name = album.Name
                });
            }

            //Takes our collection and turns it into a new array of items
            Collections = _collection.ToArray();
        }

        /// <summary>
        /// Deriving from NSObject lets instances be passed to Objective-C APIs that expect objects.
        /// </summary>
        public class PhotoItem : NSObject
        {
            public Guid Id { set; get; }
            public string Image { set; get; }
            public string Name { set; get; }
            public string YearModel { set; get; }
            public Guid? CoverPhotoId { set; get; }
            /// <summary>
            /// Both flags start false and nothing in this code sets them.
            /// </summary>
            public bool InvalidateCache { set; get; }
            public bool IsSelected { set; get; }

            // Constructors
            public PhotoItem()
            {

            }

            public PhotoItem(Guid id, string name, string yearModel, string image, Guid? coverPhotoId)
            {
                Id = id;
                Name = name;
                YearModel = yearModel;
                Image = image;
                CoverPhotoId = coverPhotoId;
            }
        }


        public class VehicleCollection : NSObject
        {
            public string Id { private set; get; }
            public string Name { set; get; }
            public PhotoItem[] Vehicles { set; get; }

            // Constructors
            public VehicleCollection()
            {

            }

            public VehicleCollection(PhotoItem[] vehicles)
            {
                Vehicles = vehicles;
            }
        }
    }
}
