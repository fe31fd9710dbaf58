// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): a constraint between the anchors of views. The
// host lays nothing out; a constraint keeps whether it is active.
using Foundation;

namespace UIKit
{
    public class NSLayoutConstraint : NSObject
    {
        public bool Active { get; set; }

        public static void ActivateConstraints(NSLayoutConstraint[] constraints)
        {
            foreach (var constraint in constraints)
                constraint.Active = true;
        }
    }
}
