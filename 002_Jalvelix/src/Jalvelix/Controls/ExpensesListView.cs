/*
 * Turns each row's CellTaped into a list-level CellItemTaped event that carries the tapped cell.
 * The handler is attached in SetupContent and removed in UnhookContent, so every subscription has
 * a matching removal.
 */
using Jalvelix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvelix.Controls
{
	public class ExpensesListView : ListView
	{
		public delegate void CellItemTapedEvent(object sender, ExpensesListViewCell cell);
		public new event CellItemTapedEvent CellItemTaped;

		public ExpensesListView()
		{
		}

		/// <summary>
		/// The cast requires every templated cell to be an ExpensesListViewCell; any other cell
		/// type throws InvalidCastException.
		/// </summary>
		protected override void SetupContent(Cell content, int index)
		{
			((ExpensesListViewCell)content).CellTaped += Cell_CellTaped;
			base.SetupContent(content, index);
		}

		void Cell_CellTaped(object source, System.EventArgs e)
		{
			if (source is ExpensesListViewCell cell)
			{
				CellItemTaped?.Invoke(this, cell);
			}
		}

		protected override void UnhookContent(Cell content)
		{
			((ExpensesListViewCell)content).CellTaped -= Cell_CellTaped;
			base.UnhookContent(content);
		}
	}
}
