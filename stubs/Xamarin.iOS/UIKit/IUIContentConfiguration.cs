// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): what a cell shows.
namespace UIKit
{
    public interface IUIContentConfiguration
    {
    }
}
