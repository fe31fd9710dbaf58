/*
 * Extends TableView with a write-only SeparatorColor that pushes one color into every
 * CustomSeparator cell in its sections.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvelix.Controls
{
    public class ColoredTableView : TableView
    {
        static ColoredTableView() { }

        public ColoredTableView()
        {
        }

        public Color SeparatorColor
        {
            set
            {
                // Visits each section of Root, then each cell in it. Cells added after the set
                // keep their own color, because nothing applies it again.
                Root.ForEach(tableSection =>
                {
                    tableSection.ForEach(tableItem =>
                    {
                        if (tableItem is CustomSeparator cell)
                        {
                            cell.SeparatorColor = value;
                        }
                    });
                });
            }
        }
    }
}
