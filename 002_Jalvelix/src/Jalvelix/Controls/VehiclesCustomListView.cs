/*
 * Relays each VehiclesCustomListViewCell's CellTaped as CellItemTaped, with the list as sender.
 * The subscription is made in SetupContent and dropped in UnhookContent.
 */
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class VehiclesCustomListView : ListView
	{
		public delegate void CellItemTapedEvent(object sender, VehiclesCustomListViewCell cell);
		public new event CellItemTapedEvent CellItemTaped;

		public VehiclesCustomListView()
		{
		}

		/// <summary>
		/// The cast requires every templated cell to be a VehiclesCustomListViewCell; any other
		/// cell type throws.
		/// </summary>
		protected override void SetupContent(Cell content, int index)
		{
			((VehiclesCustomListViewCell)content).CellTaped += Cell_CellTaped;
			base.SetupContent(content, index);
		}

		void Cell_CellTaped(object source, System.EventArgs e)
		{
			if (source is VehiclesCustomListViewCell cell)
			{
				CellItemTaped?.Invoke(this, cell);
			}
		}

		protected override void UnhookContent(Cell content)
		{
			((VehiclesCustomListViewCell)content).CellTaped -= Cell_CellTaped;
			base.UnhookContent(content);
		}
	}
}
