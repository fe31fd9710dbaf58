// Stand-in for Xamarin.iOS' Foundation (the iOS host, not served here): the place of a row in a table.
namespace Foundation
{
    public class NSIndexPath : NSObject
    {
        public int Row { get; }
    }
}
