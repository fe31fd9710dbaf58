// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the sections and items that a data source shows.
using System.Collections.Generic;
using Foundation;

namespace UIKit
{
    public class NSDiffableDataSourceSnapshot<SectionIdentifierType, ItemIdentifierType> : NSObject
        where SectionIdentifierType : NSObject
        where ItemIdentifierType : NSObject
    {
        readonly List<SectionIdentifierType> _Sections = new List<SectionIdentifierType>();
        readonly List<ItemIdentifierType> _Items = new List<ItemIdentifierType>();

        public void AppendSections(SectionIdentifierType[] sectionIdentifiers) => _Sections.AddRange(sectionIdentifiers);

        /// <summary>
        /// Duplicates are kept here; UIKit rejects duplicate item identifiers.
        /// </summary>
        public void AppendItems(ItemIdentifierType[] identifiers) => _Items.AddRange(identifiers);
    }
}
