/*
 * Holds the PhotoInfo passed to the constructor in a view controller; on load it runs only the
 * base UIKit loading step and builds no views of its own.
 */
using UIKit;
using Jalvelix.iOS.Models;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace Jalvelix.iOS.Controllers
{
    public class PhotoDetailViewController : UIViewController
    {
        PhotoInfo _PhotoInfo;
        #region Constructors
        public PhotoDetailViewController(PhotoInfo photoInfo)
        {
            _PhotoInfo = photoInfo;
        }
        #endregion

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

        }
    }
}
