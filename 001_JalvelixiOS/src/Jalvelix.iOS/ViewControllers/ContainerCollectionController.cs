/*
 * Sorts ContainerItem records into exactly two named collections of NSObject-based cover items.
 * "Projects" holds containers whose Type is Project, and "Vehicles" holds all other types.
 * GenerateCollections is called by the one-argument constructor, or later on an instance made with
 * the empty one. It copies each record's id, name, serial number, archive flag and type onto a
 * ContainerCoverItem with a fixed folder image. The nested item and collection classes expose
 * write-only properties, so their values are read only inside those classes.
 */
using Foundation;
using System.Collections.Generic;
using System.Linq;
using Jalvelix.Enums;
using Jalvelix.Models;

namespace Jalvelix.iOS.ViewControllers
{
    public class ContainerCollectionController
    {
        /// <summary>
        /// Null until GenerateCollections runs. After that it always has two entries, Projects at
        /// index 0 and Vehicles at index 1, and either may have an empty Containers array.
        /// </summary>
        public DossierContainerCollection[] Collections { private set; get; }

        public ContainerCollectionController(IEnumerable<ContainerItem> containers) => GenerateCollections(containers);
        public ContainerCollectionController() { }

        public void GenerateCollections(IEnumerable<ContainerItem> containers)
        {
            var listOfCategories = new List<DossierContainerCollection>();
            // The two queries split the input on Type == Project, so every item lands in exactly
            // one of them. A null input throws ArgumentNullException here. The queries are
            // deferred, so the input is enumerated once per category when ToArray runs below.
            var firstContainers = from item in containers
                                  where item.Type == ContainerType.Project
                                  select item;
            var secondContainers = from item in containers
                                   where item.Type != ContainerType.Project
                                   select item;

            // Both entries use the same mapping. A null Id becomes 0, so several containers
            // without an Id all share Id 0. The serial number becomes the subtitle.
            listOfCategories.Add
            (
                new DossierContainerCollection()
                {
                    Name = "Projects",
                    Containers = firstContainers.Select
                    (
                        item => new ContainerCoverItem()
                        {
                            Id = item.Id ?? 0,
                            Name = item.Name,
                            Subtitle = item.SerialNumber,

                            Image = "Folder.png",
                            IsArchived = item.IsArchived,
                            ContainerType = item.Type
                        }
                    ).ToArray()
                }
            );

            listOfCategories.Add
            (
                new DossierContainerCollection()
                {
                    Name = "Vehicles",
                    Containers = secondContainers.Select
                    (
                        item => new ContainerCoverItem()
                        {
                            Id = item.Id ?? 0,
                            Name = item.Name,
                            Subtitle = item.SerialNumber,

                            Image = "Folder.png",
                            IsArchived = item.IsArchived,
                            ContainerType = item.Type
                        }
                    ).ToArray()
                }
            );
            // Replaces any earlier result, so calling GenerateCollections again rebuilds both
            // categories from the new input.
            Collections = listOfCategories.ToArray();
        }

        /// <summary>
        /// Data for one container tile. It derives from NSObject so it can be passed to UIKit APIs
        /// that take NSObject items.
        /// </summary>
        public class ContainerCoverItem : NSObject
        {
            int id;
            string name, subtitle, image;
            bool isSelected, invalidateCache, hasSubFolders, isArchived;
            ContainerType type;
            public int Id
            {
                set => id = value;
            }
            public string Image
            {
                set => image = value;
            }
            public string Name
            {
                set => name = value;
            }
            public string Subtitle
            {
                set
                {
                    subtitle = value;
                }
            }
            public bool InvalidateCache
            {
                set => invalidateCache = value;
            }
            public bool IsSelected
            {
                set => isSelected = value;
            }
            public bool HasSubFolders
            {
                set
                {
                    hasSubFolders = value;
                }
            }
            public bool IsArchived
            {
                set
                {
                    isArchived = value;
                }
            }
            public ContainerType ContainerType
            {
                set
                {
                    type = value;
                }
            }
            public ContainerCoverItem() { }
            /// <summary>
            /// Tuple deconstruction sets the five fields in one statement; the remaining flags stay
            /// false.
            /// </summary>
            public ContainerCoverItem(int id, string name, string subtitle, string image, ContainerType containerType) => (this.id, this.name, this.subtitle, this.image, type) = (id, name, subtitle, image, containerType);
        }
        /// <summary>
        /// Named group of cover items, one for each category that GenerateCollections produces.
        /// </summary>
        public class DossierContainerCollection : NSObject
        {
            string id;
            string name;
            ContainerCoverItem[] _Containers;
            public string Id { private set => id = value; get => id; }
            public string Name
            {
                set => name = value;
            }
            public ContainerCoverItem[] Containers
            {
                set
                {
                    _Containers = value;
                }
            }
            public DossierContainerCollection() { }
            public DossierContainerCollection(ContainerCoverItem[] containers) => _Containers = containers;
        }
    }
}
