// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): the place of a row in a table, or of an item in a section of a collection.
namespace Foundation
{
    public class NSIndexPath : NSObject
    {
        public int Row { get; private set; }

        public int Section { get; private set; }

        public static NSIndexPath FromRowSection(int row, int section) => new NSIndexPath { Row = row, Section = section };
    }
}
