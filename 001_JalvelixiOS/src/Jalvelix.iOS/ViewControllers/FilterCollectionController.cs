/*
 * Wraps a sequence of Category records as a single "Filters" collection of NSObject-based
 * FilterCoverItem values. ServiceFilterUIViewController feeds this collection into its diffable
 * data source. Each category's ID, name, selection flag and filter type are copied. Name,
 * IsSelected and the collection's Containers array can be read; the other properties are
 * write-only.
 */
using Foundation;
using System.Collections.Generic;
using System.Linq;
using Jalvelix.Enums;
using Jalvelix.Models;

namespace Jalvelix.iOS.ViewControllers
{
    public class FilterCollectionController
    {
        /// <summary>
        /// Null until GenerateCollections runs; after that, a one-element array whose only entry is
        /// the Filters collection.
        /// </summary>
        public DossierContainerCollection[] Collections { private set; get; }

        public FilterCollectionController(IEnumerable<Category> containers) => GenerateCollections(containers);
        public FilterCollectionController() { }

        public void GenerateCollections(IEnumerable<Category> containers)
        {
            var listOfCategories = new List<DossierContainerCollection>();

            listOfCategories.Add
            (
                new DossierContainerCollection()
                {
                    Name = "Filters",
                    Containers = containers.Select
                    (
                        item => new FilterCoverItem()
                        {
                            Id = item.ID ?? 0,
                            Name = item.Name,
                            IsSelected = item.IsSelected,
                            ServiceFilterType = item.Filter
                        }
                    ).ToArray()
                }
            );
            Collections = listOfCategories.ToArray();
        }

        /// <summary>
        /// Row item for the filter list. Name supplies the cell text, and IsSelected holds the
        /// selection state copied from the category.
        /// </summary>
        public class FilterCoverItem : NSObject
        {
            int id;
            string name;
            bool isSelected;
            ServiceFilterType filter;
            public int Id
            {
                set => id = value;
            }
            public string Name
            {
                set => name = value;
                get => name;
            }
            public bool IsSelected
            {
                set => isSelected = value;
                get => isSelected;
            }
            public ServiceFilterType ServiceFilterType
            {
                set
                {
                    filter = value;
                }
            }
            public FilterCoverItem() { }
            /// <summary>
            /// Sets only id and name; IsSelected stays false and the filter type keeps its default
            /// value.
            /// </summary>
            public FilterCoverItem(int id, string name) => (this.id, this.name) = (id, name);
        }
        public class DossierContainerCollection : NSObject
        {
            string id;
            string name;
            FilterCoverItem[] _Containers;
            public string Id { private set => id = value; get => id; }
            public string Name
            {
                set => name = value;
            }
            public FilterCoverItem[] Containers
            {
                set
                {
                    _Containers = value;
                }
                get => _Containers;
            }
            public DossierContainerCollection() { }
            public DossierContainerCollection(FilterCoverItem[] containers) => _Containers = containers;
        }
    }
}
