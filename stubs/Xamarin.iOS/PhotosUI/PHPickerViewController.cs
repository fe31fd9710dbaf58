// Stand-in for Xamarin.iOS' PhotosUI (the iOS host, not served here): the photo picker. Presented, it hands over
// the photos that a test or a run queued, as a person's pick would (no more than its limit); with nothing queued,
// the person cancels and it hands over none.
using System.Collections.Generic;
using System.Linq;
using Foundation;
using UIKit;

namespace PhotosUI
{
    public class PHPickerViewController : UIViewController
    {
        internal static readonly Queue<IList<string>> Picks = new Queue<IList<string>>();

        readonly PHPickerConfiguration _Configuration;

        public PHPickerViewController(PHPickerConfiguration configuration) => _Configuration = configuration;

        public PHPickerViewControllerDelegate Delegate { get; set; }

        internal override void WasPresented()
        {
            var picked = Picks.Count > 0 ? Picks.Dequeue() : new string[0];
            if (_Configuration.SelectionLimit > 0)
                picked = picked.Take((int)_Configuration.SelectionLimit).ToList();
            DismissViewController(true, null);
            Delegate?.DidFinishPicking(this, picked.Select(p => new PHPickerResult { ItemProvider = new NSItemProvider(p), AssetIdentifier = p }).ToArray());
        }
    }
}
