/*
 * A table view model renderer whose empty WillDisplayHeaderView override does nothing as each
 * section header is shown.
 */
using System;
using Foundation;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

namespace Jalvelix.iOS.Renderers
{
	public class EvenRowCustomTableViewModelRenderer : TableViewModelRenderer
    {
        public EvenRowCustomTableViewModelRenderer(TableView model) : base(model)
        {
        }

        public override void WillDisplayHeaderView(UITableView tableView, UIView headerView, nint section) {   
        }
	}
}
