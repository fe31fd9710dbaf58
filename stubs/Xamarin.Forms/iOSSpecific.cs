// Stand-in for Xamarin.Forms.PlatformConfiguration.iOSSpecific (not served here): how iOS presents a modal page.
namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public enum UIModalPresentationStyle
    {
        OverFullScreen,
        PageSheet
    }
}
