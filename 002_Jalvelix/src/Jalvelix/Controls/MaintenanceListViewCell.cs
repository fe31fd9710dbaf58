using System;
using Xamarin.Forms;

namespace Jalvelix.Controls
{
	/// <summary>
	/// A cell of the MaintenanceListView: it tells the list when it is tapped.
	/// </summary>
	public class MaintenanceListViewCell : ViewCell
	{
		public delegate void CellTapedEvent(object source, EventArgs e);
		public event CellTapedEvent CellTaped;

		protected void OnCellTaped(EventArgs e)
		{
			CellTaped?.Invoke(this, e);
		}
	}
}
