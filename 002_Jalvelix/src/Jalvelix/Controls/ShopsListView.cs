/*
 * Re-raises a tap on any ShopsListViewCell as the list's own CellItemTaped, passing the list and
 * the tapped cell. SetupContent subscribes each cell as it is prepared, and UnhookContent
 * unsubscribes it when released.
 */
using System;
using Jalvelix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvelix.Controls
{
    public class ShopsListView : ListView
    {
        public delegate void CellItemTapedEvent(object sender, ShopsListViewCell cell);
        public new event CellItemTapedEvent CellItemTaped;

        public ShopsListView()
        {
        }

        /// <summary>
        /// The hard cast means the item template must produce ShopsListViewCell; a different cell
        /// type throws InvalidCastException.
        /// </summary>
        protected override void SetupContent(Cell content, int index)
        {
            ((ShopsListViewCell)content).CellTaped += Cell_CellTaped;
            base.SetupContent(content, index);
        }

        /// <summary>
        /// A source that is not a ShopsListViewCell is ignored, and no event is raised.
        /// </summary>
        void Cell_CellTaped(object source, System.EventArgs e)
        {
            if (source is ShopsListViewCell cell)
            {
                CellItemTaped?.Invoke(this, cell);
            }
        }

        protected override void UnhookContent(Cell content)
        {
            ((ShopsListViewCell)content).CellTaped -= Cell_CellTaped;
            base.UnhookContent(content);
        }
    }
}
