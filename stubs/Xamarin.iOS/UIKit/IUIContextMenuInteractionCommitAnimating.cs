// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the animation of a context menu's preview being committed.
namespace UIKit
{
    public interface IUIContextMenuInteractionCommitAnimating
    {
    }
}
