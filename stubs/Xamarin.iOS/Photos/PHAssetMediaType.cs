// Stand-in for Xamarin.iOS' Photos (the iOS host, not served here): the kinds of media in the photo library.
namespace Photos
{
    public enum PHAssetMediaType
    {
        Unknown,
        Image,
        Video
    }
}
