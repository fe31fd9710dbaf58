/*
 * The uneven-row table view model renderer, with an empty WillDisplayHeaderView override that does
 * nothing as each section header is shown.
 */
using System;
using Foundation;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace Jalvelix.iOS.Renderers
{
	public class UnEvenRowCustomTableViewModelRenderer : UnEvenTableViewModelRenderer
    {
        public UnEvenRowCustomTableViewModelRenderer(TableView model) : base(model)
        {
        }

        public override void WillDisplayHeaderView(UITableView tableView, UIView headerView, nint section) {   
        }
	}
}
