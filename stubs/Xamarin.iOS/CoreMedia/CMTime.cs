// Stand-in for Xamarin.iOS' CoreMedia (the iOS host, not served here): a length of time.
namespace CoreMedia
{
    public struct CMTime
    {
        public double Seconds { get; internal set; }
    }
}
