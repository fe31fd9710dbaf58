/*
 * Keeps the document item passed in at construction; ViewDidLoad does nothing beyond the base
 * UIViewController setup, so the item is not read here.
 */
using UIKit;
using Jalvelix.Models;

namespace Jalvelix.iOS.ViewControllers
{
    public class DocumentViewController : UIViewController
    {
        private DocumentItem _Document;

        public DocumentViewController(DocumentItem document)
        {
            _Document = document;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }
    }
}
