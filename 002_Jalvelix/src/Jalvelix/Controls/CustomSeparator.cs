using Xamarin.Forms;

namespace Jalvelix.Controls
{
    /// <summary>
    /// A cell of a ColoredTableView: its separator takes the table's colour.
    /// </summary>
    public class CustomSeparator : ViewCell
    {
        public Color SeparatorColor { get; set; }
    }
}
