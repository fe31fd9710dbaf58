/*
 * Forwards each MaintenanceListViewCell's CellTaped as CellItemTaped, with the list as sender and
 * the tapped cell as argument. The handler is wired in SetupContent and unwired in UnhookContent.
 */
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	public class MaintenanceListView : ListView
	{
		public delegate void CellItemTapedEvent(object sender, MaintenanceListViewCell cell);
		public new event CellItemTapedEvent CellItemTaped;

		public MaintenanceListView()
		{
		}

		/// <summary>
		/// The cast requires every templated cell to be a MaintenanceListViewCell; any other cell
		/// type throws.
		/// </summary>
		protected override void SetupContent(Cell content, int index)
		{
			((MaintenanceListViewCell)content).CellTaped += Cell_CellTaped;
			base.SetupContent(content, index);
		}

		void Cell_CellTaped(object source, System.EventArgs e)
		{
			if (source is MaintenanceListViewCell cell)
			{
				CellItemTaped?.Invoke(this, cell);
			}
		}

		protected override void UnhookContent(Cell content)
		{
			((MaintenanceListViewCell)content).CellTaped -= Cell_CellTaped;
			base.UnhookContent(content);
		}
	}
}
