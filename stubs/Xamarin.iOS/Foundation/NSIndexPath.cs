// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): the place of a row in a table, or of an
// item in a section of a collection.
namespace Foundation
{
    public class NSIndexPath : NSObject
    {
        // The place that a person's tap or long press hits, as the host hands it over.
        internal NSIndexPath(int row, int section)
        {
            Row = row;
            Section = section;
        }

        public int Row { get; }

        public int Section { get; }
    }
}
