// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the sections and items that a data source shows.
using System.Collections.Generic;
using Foundation;

namespace UIKit
{
    public class NSDiffableDataSourceSnapshot<TSection, TItem> : NSObject
        where TSection : NSObject
        where TItem : NSObject
    {
        readonly List<TSection> _Sections = new List<TSection>();
        readonly List<TItem> _Items = new List<TItem>();

        public void AppendSections(TSection[] sectionIdentifiers) => _Sections.AddRange(sectionIdentifiers);

        public void AppendItems(TItem[] identifiers) => _Items.AddRange(identifiers);
    }
}
