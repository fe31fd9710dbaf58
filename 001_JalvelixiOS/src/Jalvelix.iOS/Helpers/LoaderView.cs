using System;
using CoreGraphics;
using UIKit;

namespace Jalvelix.iOS.Helpers
{
    /// <summary>
    /// The loader of the progress HUD (ProgressHub): a view of the size it is given, at the HUD's corner.
    /// </summary>
    public class LoaderView : UIView
    {
        public LoaderView(nfloat width, nfloat height) : base(new CGRect(0, 0, width, height))
        {
        }
    }
}
