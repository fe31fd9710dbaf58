/*
 * Exposes taps on SupportingDocumentsViewCell rows as CellItemTaped, with the tapped cell as
 * argument. The cell handler is added when a cell is set up and removed when it is unhooked.
 */
using Jalvelix.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvelix.Controls
{
	public class SupportingDocumentsListView : ListView
	{
		public delegate void CellItemTapedEvent(object sender, SupportingDocumentsViewCell cell);
		public new event CellItemTapedEvent CellItemTaped;

		public SupportingDocumentsListView()
		{
		}
		/// <summary>
		/// The cast requires every templated cell to be a SupportingDocumentsViewCell; any other
		/// cell type throws.
		/// </summary>
		protected override void SetupContent(Cell content, int index)
		{
			((SupportingDocumentsViewCell)content).CellTaped += Cell_CellTaped;
			base.SetupContent(content, index);
		}

		void Cell_CellTaped(object source, System.EventArgs e)
		{
			if (source is SupportingDocumentsViewCell cell)
			{
				CellItemTaped?.Invoke(this, cell);
			}
		}

		protected override void UnhookContent(Cell content)
		{
			((SupportingDocumentsViewCell)content).CellTaped -= Cell_CellTaped;
			base.UnhookContent(content);
		}
	}
}
